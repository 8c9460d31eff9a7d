/*
 * Looks up localized strings in the StringResource table embedded in this assembly, using the
 * zh-cn culture until the write-only CurrentCulture property replaces it.
 */
using System;
using System.Text;
using System.Reflection;
using System.Resources;
using System.Globalization;

namespace METV5.Lang
{
    /// <summary>
    /// 中英文切换
    /// </summary>
    public class Resource : IResource
    {
        private ResourceManager stringResource;
        private CultureInfo culture = new CultureInfo("zh-cn");
       

        public Resource()
        {
            this.stringResource = new ResourceManager("METV5.Lang.StringResource", typeof(Resource).Assembly);
        }

        public String GetString(String name)
        {
            // A name missing from the table returns null.
            return this.stringResource.GetString(name, culture);  
        }

        public CultureInfo CurrentCulture
        {
            set { culture = value; }
        }

    }

}
