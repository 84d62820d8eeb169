using System.Windows.Forms;

namespace Lannetra.Components.Elster.DbUtilities
{
    /// <summary>
    /// Represents the standard progressbar to be loaded when data in the Elster database ist updated
    /// </summary>
    public partial class ProgressForm : Form
    {
        public ProgressForm()
        {
            InitializeComponent();

            // Maximum keeps the ProgressBar default of 100 until SetBarMaximum is called. Each
            // PerformBarStep advances by exactly one.
            _progressBar.Minimum = 0;
            _progressBar.Step = 1;

            CenterToScreen();
            SetMessage("Die Elsterdaten werden aktualisiert. Dies kann einige Minuten dauern.");
        }

        /// <summary>
        /// Sets the maximum value to be displayed
        /// </summary>
        /// <param name="maximum">the maximum value to display</param>
        public void SetBarMaximum(int maximum)
        {
            _progressBar.Maximum = maximum;
        }

        /// <summary>
        /// Increases the current position (value) of the progress bar
        /// </summary>
        public void PerformBarStep()
        {
            // PerformStep never moves the value past Maximum. Extra steps leave the bar full.
            _progressBar.PerformStep();
        }

        /// <summary>
        /// Displays a user defined message
        /// </summary>
        /// <param name="message">the new user defined text</param>
        public void SetMessage(string message)
        {
            _label1.Text = message;
        }
    }
}
