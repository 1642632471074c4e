using Microsoft.Practices.Prism.Events;

namespace Common
{
    public class CommonModule
    {
        /// <summary>
        /// Registers the shared dialogs: messages (IMessageDialogService) and file and folder
        /// choosers (IFileDialogs). Events go through Workflow.EventAggregator; the aggregator
        /// given here (the program gives none) is not used.
        /// </summary>
        public void Initialize(IEventAggregator eventAggregator)
        {
            Workflow.RegisterInstance<IMessageDialogService>(new MessageDialogService());
            Workflow.RegisterInstance<IFileDialogs>(new FileDialogs());
        }
    }
}
