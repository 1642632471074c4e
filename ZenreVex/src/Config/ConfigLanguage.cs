using Common;
using ProtoBuf;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    /// <summary>
    /// The language the user picked for the program. CustomLanguage stays null while the program
    /// follows the language of Windows.
    /// </summary>
    [ProtoContract]
    [Config]
    [ViewModel(typeof(ConfigLanguagesViewModel))]
    public class ConfigLanguage : SingleFileObject<ConfigLanguage>
    {
        [ProtoMember(1)]
        public Languages? CustomLanguage;

        static ConfigLanguage _instance;

        public static ConfigLanguage I => _instance ?? (_instance = new ConfigLanguage().Load());

        /// <summary>
        /// The language in use: the one picked, otherwise the language of Windows.
        /// </summary>
        public Languages Language => CustomLanguage ?? LanguageHelper.GetDefaultLanguage();
    }
}
