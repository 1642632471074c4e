using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Input;
using Common;
using ZenreVex.Model;

namespace ZenreVex.Common
{
    /// <summary>
    /// Edits the text of a StatisticalExpression, such as "Cases(12) / Opps(12) * 100". The
    /// filter ids the model keeps are read back from the text, one per function call, in order.
    /// </summary>
    public class StatisticalExpressionViewModel : ViewModelBase<StatisticalExpression>
    {
        /// <summary>
        /// A function of one filter id, as ExpressionBuilder writes it: Cases(12).
        /// </summary>
        private static readonly Regex FilterCallRegex = new Regex(@"\b[A-Za-z]+\(\s*(\d+)\s*\)");

        private string _value;

        private bool _shouldBeBoolean;

        private bool _isVerified;

        public StatisticalExpressionViewModel(StatisticalExpression model, bool setModel = true, object parent = null) : base(model, setModel, parent)
        {
        }

        public override void SetModel(StatisticalExpression model)
        {
            Value = model.Value;
        }

        public override StatisticalExpression GetModel(StatisticalExpression model)
        {
            model.Value = Value;
            model.FiltersIds = Value == null
                ? new int[0]
                : FilterCallRegex.Matches(Value).Cast<Match>().Select(x => int.Parse(x.Groups[1].Value)).ToArray();
            return model;
        }

        public string Value
        {
            get { return _value; }
            set
            {
                _value = value;
                RaisePropertyChanged(nameof(Value));
                IsVerified = false;
            }
        }

        /// <summary>
        /// The text was verified and has not changed since.
        /// </summary>
        public bool IsVerified
        {
            get { return _isVerified; }
            private set
            {
                _isVerified = value;
                RaisePropertyChanged(nameof(IsVerified));
            }
        }

        /// <summary>
        /// Verifies that the text is a formula that can be evaluated, and a condition when
        /// ShouldBeBoolean.
        /// </summary>
        public ICommand VerifyCommand
        {
            get { return new RelayCommand(Verify); }
        }

        /// <summary>
        /// Marks an expression that must give true or false, such as the condition of a badge.
        /// </summary>
        public bool ShouldBeBoolean
        {
            get { return _shouldBeBoolean; }
            set
            {
                _shouldBeBoolean = value;
                RaisePropertyChanged(nameof(ShouldBeBoolean));
            }
        }

        private void Verify()
        {
            object value = ExpressionHelper.TryEvaluate(GetModel(), null);
            IsVerified = value != null && (!ShouldBeBoolean || value is bool);
        }
    }
}
