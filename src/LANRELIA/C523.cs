using System.ComponentModel;

namespace ProjectExplorer.LANRELIA
{
    /// <summary>
    /// Holds one Device and notifies binding when the reference changes.
    /// </summary>
    class C523 : INotifyPropertyChanged
    {
        // Property din Device, nicht in SDOClass von Node-Parameter 
        private Device _Device;

        public event PropertyChangedEventHandler PropertyChanged;

        //#################################
        //###################################
        /// <summary>
        /// Konstruktor der Klasse. Verhalten beim Erstellen einer neuen Instanz.
        /// </summary>
        public C523()
        {
            this._Device = null;
        }
        //###################################
        /// <summary>
        /// Interne Methode die das Event PropertyChanged ausloest.
        /// </summary>
        /// <param name="propertyName">Benoetigt Parameter vom Typ string --> beinhaltet Name der Property die sich geaendert hat</param>
        private void NotifyPropertyChanged(string propertyName)
        {
            // ...Event ausloesen
            // Werte auslesen
            PropertyChangedEventHandler handler = this.PropertyChanged;

            // handler ist ungleich Null ==> mindenstenss 1 Objekt wartet auf Event
            if (handler != null)
            {
                // Event ausloesen
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        //###################################
        // Public Property 
        //###################################

        /// <summary>
        /// Property DeviceSDO .... 
        /// </summary>
        public Device D
        {
            // Getter-Methode
            get
            {
                return _Device;
            }

            // Setter-Methode 
            set
            {
                // Comparing as object uses reference equality, so a different instance with equal
                // content still raises the notification, and setting the same instance does not.
                if (value != _Device)
                {
                    this._Device = value;

                    // Setter aufrufen, um die Aenderung Propagieren
                    this.NotifyPropertyChanged("D");
                }

                // Auch wenn sich der Wert nicht aendert, ist case vollstaendig
                else
                    return;
            }
        }
    }
}
