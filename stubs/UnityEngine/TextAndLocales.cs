// Stand-in for the Unity engine's TextMeshPro and Localization packages, not the packages:
// written from what the scripts call.
using System.Globalization;

namespace TMPro
{
    public class TextMeshProUGUI : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }

    public class TMP_InputField : UnityEngine.MonoBehaviour
    {
        public string text = "";
    }
}

namespace UnityEngine.Localization
{
    public struct LocaleIdentifier
    {
        public string Code;

        public LocaleIdentifier(string code)
        {
            Code = code;
        }

        public CultureInfo CultureInfo
        {
            get { return CultureInfo.GetCultureInfo(Code); }
        }
    }

    /// <summary>
    /// A language and region, such as "de-DE".
    /// </summary>
    public class Locale : Object
    {
        public LocaleIdentifier Identifier;

        public Locale(string code)
        {
            Identifier = new LocaleIdentifier(code);
        }
    }
}

namespace UnityEngine.Localization.Settings
{
    /// <summary>
    /// The selected locale, as the host's part sets it.
    /// </summary>
    public static class LocalizationSettings
    {
        public static Locale SelectedLocale { get; set; } = new Locale("en-US");
    }
}
