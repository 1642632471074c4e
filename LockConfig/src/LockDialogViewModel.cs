/*
 * Backs the lock dialog. It holds the pack id, title, author, limits and option flags that the
 * view binds to. It checks the text fields through IDataErrorInfo. When LockCommand runs, it
 * builds LockConfigOptions, calls LockConfigHelper.LockConfig and shows either the counts or the
 * exception in a message box. Change notifications are raised for the text, limit and toggle
 * properties. The hide and remove flags are plain auto-properties with no notification.
 */
using Common;
using System;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using ZenreVex.Model;

namespace LockConfig
{
    public class LockDialogViewModel : ObservableObject, IDataErrorInfo
    {
        private string packId;
        private string packTitle;
        private string authorId;
        private double maxBigBlind;
        private double maxBuyIn;
        private bool lockByBigBlind;
        private bool lockByBuyIn;
        /// <summary>
        /// Never assigned, so Error always returns null and only the per-column indexer reports
        /// problems.
        /// </summary>
        private readonly string error;

        public string PackId
        {
            get { return packId; }
            set { packId = value; RaisePropertyChanged("PackId"); }
        }
        public string PackTitle
        {
            get { return packTitle; }
            set { packTitle = value; RaisePropertyChanged("PackTitle"); }
        }
        public string AuthorId
        {
            get { return authorId; }
            set { authorId = value; RaisePropertyChanged("AuthorId"); }
        }

        public double MaxBigBlind
        {
            get { return maxBigBlind; }
            set { maxBigBlind = value; RaisePropertyChanged("MaxBigBlind"); }
        }
        public double MaxBuyIn
        {
            get { return maxBuyIn; }
            set { maxBuyIn = value; RaisePropertyChanged("MaxBuyIn"); }
        }

        public bool LockByBigBlind
        {
            get { return lockByBigBlind; }
            set { lockByBigBlind = value; RaisePropertyChanged("LockByBigBlind"); }
        }
        public bool LockByBuyIn
        {
            get { return lockByBuyIn; }
            set { lockByBuyIn = value; RaisePropertyChanged("LockByBuyIn"); }
        }
        public bool HideHudsPopupsInEditor { get; set; }
        public bool HideFiltersInEditor { get; set; }
        public bool HideDisplayOptionsInHudEditor { get; set; }
        public bool HideAutoDescriptions { get; set; }
        public bool RemoveIfNotPurchased { get; set; }

        public ICommand LockCommand
        {
            get
            {
                // A new command is built on every get. CanExecute checks only that the three
                // strings are non-null; the rules against empty values and spaces live in the
                // indexer.
                return new RelayCommand(Lock, () => PackId != null && PackTitle != null && AuthorId != null);
            }
        }

        private void Lock()
        {
            try
            {
                // The pack id joins author and id with an underscore, for example "a7" and "p1"
                // become "a7_p1". A limit is passed only when its toggle is on and the value is
                // above zero, so LockByBuyIn set with MaxBuyIn 0 still yields null.
                var options = new LockConfigOptions
                {
                    PackId = AuthorId + '_' + PackId,
                    PackName = PackTitle,
                    MaxBb = LockByBigBlind && MaxBigBlind > 0 ? (double?)MaxBigBlind : null,
                    MaxBuyIn = LockByBuyIn && MaxBuyIn > 0 ? (double?)MaxBuyIn : null,
                    HideDisplayOptionsInHudEditor = HideDisplayOptionsInHudEditor,
                    HideHudsPopupsInEditor = HideHudsPopupsInEditor,
                    HideFiltersInEditor = HideFiltersInEditor,
                    HideAutoDescriptions = HideAutoDescriptions,
                    RemoveIfNotPurchased = RemoveIfNotPurchased,
                };
                var result = LockConfigHelper.LockConfig(options);

                // The message rebuilds the same folder path that LockConfigHelper writes to, using
                // PackTitle and the combined id.
                MessageBox.Show(string.Format("Successfully locked {0} filters, {1} expression stats, {2} huds, {3} popups into {4}\\{5}[{6}]",
                    result.FiltersLocked, result.ExpressionStatsLocked, result.HudProfilesLocked, result.PopupProfilesLocked,
                    Environment.CurrentDirectory, PackTitle, AuthorId + '_' + PackId));
            }
            catch (Exception ex)
            {
                // Any failure during locking is shown with its full text and is not rethrown, so
                // the dialog stays open.
                MessageBox.Show(ex.ToString());
            }
        }

        /// <summary>
        /// Returns the first message for the named column, or null when the value is valid or the
        /// column has no rule.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                if (columnName == "PackId")
                {
                    if (string.IsNullOrWhiteSpace(PackId))
                    {
                        return "Can not be empty";
                    }
                    if (PackId.Contains(" "))
                    {
                        return "Contains spaces";
                    }
                }
                if (columnName == "AuthorId")
                {
                    if (string.IsNullOrWhiteSpace(AuthorId))
                    {
                        return "Can not be empty";
                    }
                    if (AuthorId.Contains(" "))
                    {
                        return "Contains spaces";
                    }
                }
                // The title is only checked for emptiness, so spaces are allowed here, unlike in
                // the id fields.
                if (columnName == "PackTitle" && string.IsNullOrWhiteSpace(PackTitle))
                {
                    return "Can not be empty";
                }
                return null;
            }
        }
        public string Error
        {
            get { return error; }
        }
    }
}
