using System.Reflection;
using METV5.Lang;
using Xunit;

namespace MILETEC.Tests.METV5Lang
{
    public class LanguageTests
    {
        // SettingWindow's language box calls GlobalClass.ChangeLanguage; the views then read
        // their texts through the generated StringResource class (internal, so read by name).
        [Theory]
        [InlineData("en-us", "Connect", false)]
        [InlineData("zh-tw", "連接", true)]
        [InlineData("zh-cn", "连接", true)]
        public void ChangeLanguage_SwitchesTheTextsTheViewsRead(string language, string connect, bool chinese)
        {
            GlobalClass.ChangeLanguage(language);
            try
            {
                PropertyInfo p = typeof(GlobalClass).Assembly.GetType("METV5.Lang.StringResource")
                    .GetProperty("BtnComConnect", BindingFlags.Static | BindingFlags.NonPublic);
                Assert.Equal(connect, (string)p.GetValue(null));
                Assert.Equal(chinese, GlobalClass.IsChinese);
            }
            finally
            {
                GlobalClass.ChangeLanguage("zh-cn");
            }
        }
    }
}
