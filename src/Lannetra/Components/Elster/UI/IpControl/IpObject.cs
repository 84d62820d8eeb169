/*
 * Holds the four parts of an IPv4 address as strings for data binding and announces each change
 * through PropertyChanged. Each Section setter ignores a value equal to the current one and any
 * value that parses to a number above 255. Everything else is stored without further checks,
 * including empty, negative or non-numeric text. ToString joins the four parts with dots, so an
 * object with no sections set gives "...".
 */
using System;
using System.ComponentModel;

namespace Lannetra.Components.Elster.UI.IpControl
{
    /// <summary>
    /// Ip Object to bind sections with object
    /// </summary>
    public class IpObject : INotifyPropertyChanged
    {
        #region private Attributes



        /// <summary>
        /// The backing values start as null, and the public getters return them unchanged.
        /// </summary>
        private string _Section1
        {
            get;
            set;
        }


        private string _Section2
        {
            get;
            set;
        }


        private string _Section3
        {
            get;
            set;
        }


        private string _Section4
        {
            get;
            set;
        }

        #endregion
        #region public Property

        #region Section1
        /// <summary>
        /// Gets or sets the Section1.
        /// </summary>
        /// <value>
        /// The Section1.
        /// </value>
        public string Section1
        {
            get
            {
                return _Section1;
            }
            set
            {
                // Returning on an equal value stops an unchanged write from raising
                // PropertyChanged again.
                if (value == _Section1) return;
                int nValue = 0;


                // Example: "300" parses above 255 and is dropped, so the old value stays and no
                // event is raised. "12", "" or "abc" is stored and announced.
                if (int.TryParse(value, out nValue) && nValue > 255) return;
                _Section1 = value;

                FirePropertyChanged("Section1");
            }
        }
        #endregion

        #region Section2
        /// <summary>
        /// Gets or sets the Section2.
        /// </summary>
        /// <value>
        /// The Section2.
        /// </value>
        public string Section2
        {
            get
            {
                return _Section2;
            }
            set
            {
                if (value == _Section2) return;
                int nValue = 0;
                if (int.TryParse(value, out nValue) && nValue > 255) return;
                _Section2 = value;

                FirePropertyChanged("Section2");
            }
        }
        #endregion

        #region Section3
        /// <summary>
        /// Gets or sets the Section3.
        /// </summary>
        /// <value>
        /// The Section3.
        /// </value>
        public string Section3
        {
            get
            {
                return _Section3;
            }
            set
            {
                if (value == _Section3) return;
                int nValue = 0;
                if (int.TryParse(value, out nValue) && nValue > 255) return;
                _Section3 = value;

                FirePropertyChanged("Section3");
            }
        }
        #endregion

        #region Section4
        /// <summary>
        /// Gets or sets the Section4.
        /// </summary>
        /// <value>
        /// The Section4.
        /// </value>
        public string Section4
        {
            get
            {
                return _Section4;
            }
            set
            {
                if (value == _Section4) return;
                int nValue = 0;

                if (int.TryParse(value, out nValue) && nValue > 255) return;
                _Section4 = value;

                FirePropertyChanged("Section4");
            }
        }
        #endregion

        #endregion

        #region Override Methods
        /// <summary>
        /// Reads through the public getters, so the result mirrors what is stored. For example, an
        /// empty Section3 gives "192.168..1".
        /// </summary>
        public override string ToString()
        {
            return string.Format("{0}.{1}.{2}.{3}", Section1, Section2, Section3, Section4);
        }
        #endregion

        #region Events
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion
        /// <summary>
        /// Nothing is raised when no handler is attached.
        /// </summary>
        private void FirePropertyChanged(string szName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(szName));
        }
    }
}
