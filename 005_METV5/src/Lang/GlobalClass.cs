using System;
using System.Globalization;
using System.Threading;

namespace METV5.Lang
{
    /// <summary>
    /// 全局语言设置：简体中文为默认（中性资源），另有 en-us 和 zh-tw
    /// </summary>
    public class GlobalClass
    {
        /// <summary>
        /// 当前界面语言为中文（简体或繁体）时为 true
        /// </summary>
        public static bool IsChinese = true;

        /// <summary>
        /// 切换语言，如 "zh-cn"、"en-us"、"zh-tw"
        /// </summary>
        public static void ChangeLanguage(string language)
        {
            CultureInfo culture = new CultureInfo(language);
            StringResource.Culture = culture;
            Thread.CurrentThread.CurrentUICulture = culture;
            IsChinese = culture.TwoLetterISOLanguageName == "zh";
        }
    }
}
