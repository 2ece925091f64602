/*
 * View model that holds three settings objects: one ModeVarsC508 and two separate ModeVarsC509
 * instances, each created when the view model is constructed. Replacing one through its setter
 * raises a property-changed notification under that property's name.
 */
namespace ProjectExplorer.LANRELIA
{
    public class CanMode : ViewModelBase
    {
        private ModeVarsC508 _canModeMovVars = new ModeVarsC508();
        public ModeVarsC508 CanModeMovVars
        {
            get
            {
                return _canModeMovVars;
            }

            set
            {
                // The notification fires only when the assigned value differs from the stored one
                // by !=, so assigning the same instance again or changing members inside it raises
                // nothing here.
                if (value != _canModeMovVars)
                {
                    _canModeMovVars = value;
                    NotifyPropertyChanged("CanModeMovVars");
                }
            }
        }

        private ModeVarsC509 _canModeParVars = new ModeVarsC509();
        public ModeVarsC509 CanModeParVars
        {
            get
            {
                return _canModeParVars;
            }

            set
            {
                if (value != _canModeParVars)
                {
                    _canModeParVars = value;
                    NotifyPropertyChanged("CanModeParVars");
                }
            }
        }

        /// <summary>
        /// This holds its own ModeVarsC509 instance, separate from the one behind CanModeParVars
        /// even though both share the type.
        /// </summary>
        private ModeVarsC509 _canModeMonVars = new ModeVarsC509();
        public ModeVarsC509 CanModeMonVars
        {
            get
            {
                return _canModeMonVars;
            }

            set
            {
                if (value != _canModeMonVars)
                {
                    _canModeMonVars = value;
                    NotifyPropertyChanged("CanModeMonVars");
                }
            }
        }
    }
}
