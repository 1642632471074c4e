/*
 * Edits the four logging switches of a ConfigLogging. SetModel copies each flag into a property
 * that raises change notifications, and GetModel copies the flags back into the given model and
 * returns it. Neither method calls the base implementation, so only these four values move between
 * model and view model.
 */
#region using

using Common;

#endregion

namespace ZenreVex.Config
{
    public class ConfigLogginViewModel : ConfigViewModelBase<ConfigLogging>
    {
        public ConfigLogginViewModel(ConfigLogging model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(ConfigLogging model)
        {
            EnableHudLogging = model.EnableHudLogging;
            EnableAutoImportLogging = model.EnableAutoImportLogging;
            EnableDatabaseLogging = model.EnableDatabaseLogging;
            IsPokerMasterLoggingEnabled = model.IsPokerMasterLoggingEnabled;
        }

        /// <summary>
        /// The model passed in is changed in place and returned. A flag added here also needs its
        /// line in SetModel; otherwise the view model starts from false and overwrites the stored
        /// value on save.
        /// </summary>
        public override ConfigLogging GetModel(ConfigLogging model)
        {
            model.EnableHudLogging = EnableHudLogging;
            model.EnableAutoImportLogging = EnableAutoImportLogging;
            model.EnableDatabaseLogging = EnableDatabaseLogging;
            model.IsPokerMasterLoggingEnabled = IsPokerMasterLoggingEnabled;
            return model;
        }

        #region Properties

        /// <summary>
        /// Each backing field stays false until SetModel fills it.
        /// </summary>
        private bool enableHudLogging;
		private bool enableAutoImportLogging;
		private bool enableDatabaseLogging;
		private bool isPokerMasterLoggingEnabled;

	    public bool EnableHudLogging
	    {
		    get { return enableHudLogging; }
		    set
            {
                enableHudLogging = value;
                RaisePropertyChanged(() => EnableHudLogging);
            }
	    }

		public bool EnableAutoImportLogging
		{
			get { return enableAutoImportLogging; }
			set
			{
				enableAutoImportLogging = value;
				RaisePropertyChanged(() => EnableAutoImportLogging);
			}
		}

	    public bool EnableDatabaseLogging
	    {
		    get { return enableDatabaseLogging; }
		    set
			{
				enableDatabaseLogging = value;
				RaisePropertyChanged(() => EnableDatabaseLogging);
			}
	    }

		public bool IsPokerMasterLoggingEnabled
		{
			get { return isPokerMasterLoggingEnabled; }
			set
			{
				isPokerMasterLoggingEnabled = value;
				RaisePropertyChanged(() => IsPokerMasterLoggingEnabled);
			}
		}
		#endregion
    }
}
