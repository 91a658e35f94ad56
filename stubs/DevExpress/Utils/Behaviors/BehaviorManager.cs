// Stands in for DevExpress (DevExpress.Utils.Behaviors.BehaviorManager): holds the behaviours a
// designer attaches to a form's controls. The screens attach none, so it only keeps its place
// among the form's components.
using System.ComponentModel;

namespace DevExpress.Utils.Behaviors
{
    public class BehaviorManager : Component, ISupportInitialize
    {
        public BehaviorManager(IContainer Container)
        {
            Container?.Add(this);
        }

        /// <summary>
        /// True between BeginInit and EndInit.
        /// </summary>
        public bool IsInitializing { get; private set; }

        public void BeginInit()
        {
            IsInitializing = true;
        }

        public void EndInit()
        {
            IsInitializing = false;
        }
    }
}
