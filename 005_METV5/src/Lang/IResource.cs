/*
 * Lets code fetch a localized string by name and set the culture used for lookups.
 */
using System;
using System.Globalization;

namespace METV5.Lang
{
    /// <summary>
    /// 多语言字符串资源接口（Resource 实现）
    /// </summary>
    public interface IResource
    {
        String GetString(String name);

        CultureInfo CurrentCulture { set; }
    }
}
