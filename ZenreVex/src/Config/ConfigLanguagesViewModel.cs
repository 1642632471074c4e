/*
 * Maps the stored language setting to a bindable Language property and back, with a null stored
 * value loading as the default language. SetModel fills the property while isLoading is set, so
 * loading shows no prompt and saves nothing. A later change from the user shows a restart notice
 * and saves right away.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Common;

namespace ZenreVex.Config
{
    public class ConfigLanguagesViewModel : ConfigViewModelBase<ConfigLanguage>
    {
        bool isLoading;

        public ConfigLanguagesViewModel(ConfigLanguage model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigLanguage model)
        {
            isLoading = true;

            Language = model.CustomLanguage ?? LanguageHelper.GetDefaultLanguage();

            isLoading = false;
        }

        public override ConfigLanguage GetModel(ConfigLanguage model)
        {
            // The default language is stored as null, so a custom value is kept only when it
            // differs from the default.
            if (Language == LanguageHelper.GetDefaultLanguage())
                model.CustomLanguage = null;
            else
                model.CustomLanguage = Language;

            return model;
        }

        public List<Languages> AvailableLanguages => new List<Languages>(){Languages.English, Languages.Русский};

        
        private Languages language;
        public Languages Language
        {
            get => language;
            set
            {
                // An unchanged value returns early, so setting the same language again raises no
                // event, shows no dialog and does not save.
                if (language == value)
                    return;

                language = value;
                RaisePropertyChanged(nameof(Language));

                if (isLoading)
                    return;

                Workflow.Get<IMessageDialogService>().ShowOkDialog("Restart application to apply language");
                // Writes into ConfigLanguage.I rather than into a model passed in, then saves that
                // instance.
                GetModel(ConfigLanguage.I).Save();
            }
        }
    }
}
