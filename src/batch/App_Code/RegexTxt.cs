using System.Text.RegularExpressions;

namespace Common.Complex
{
    /// <summary>
    /// Patterns used by the record format check.
    /// </summary>
    public class RegexTxt
    {
        //四位数字的年份
        public static Regex regyear = new Regex(@"^\d{4}$");
        //电子邮件地址
        public static Regex regemail = new Regex(@"^[\w.+-]+@[\w-]+(\.[\w-]+)+$");
    }
}
