using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Lannetra.Components.ElsterUiLibrary
{
    public partial class FilterOneControl : UserControl
    {
        private string _defaultValue;

        public FilterOneControl()
        {
            InitializeComponent();
            // Set after InitializeComponent, so DPI scaling replaces whatever the designer set.
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
        }

        /// <summary>
        /// Initialisiert den Filtercontrol mit einem Standardlabel, Default wert.
        /// </summary>
        public void Init()
        {
            this.Init("Alle", "*");
        }

        /// <summary>
        /// Initialisiert den Filtercontrol mit einem Standardlabel, Default wert.
        /// </summary>
        public void Init(string defaultLabel, string defaultvalue)
        {
            _defaultValue = defaultvalue;
            // Init empties the list, so the default entry is always item 0 afterwards.
            this.comboBox.Items.Clear();
            AddLabel(defaultLabel, _defaultValue);
            SelectDefault();
        }

        /// <summary>
        /// Wählt den Default-Eintrag aus.
        /// </summary>
        public void SelectDefault()
        {
            this.comboBox.SelectedValue = _defaultValue;
        }

        /// <summary>
        /// Wählt den ersten verfügbaren Eintrag aus.
        /// </summary>
        public void SelectFirstItem()
        {
            // Index 0 is the default entry after Init. With an empty list, setting the index
            // fails.
            this.comboBox.SelectedIndex = 0;
        }

        /// <summary>
        /// Liefert <c>true</c>, wenn der Default-Eintrag ausgewählt ist.
        /// </summary>
        public bool IsDefaultSelected
        {
            get { return this.comboBox.SelectedValue == _defaultValue; }
        }

        /// <summary>
        /// Fügt einen Eintrag dem Control hinzu.
        /// </summary>
        /// <param name="label">Der Text im Filtercontrol.</param>
        public void AddLabel(string label)
        {
            AddLabel(label, label);
        }

        /// <summary>
        /// Fügt einen Eintrag mit einem abweichendem <paramref name="obj"/> dem Control hinzu.
        /// </summary>
        /// <param name="label">Der Text im Filtercontrol.</param>
        /// <param name="obj">Zugehöriges Objekt.</param>
        public void AddLabel(string label, object obj)
        {
            // A null label or null value is ignored without notice.
            if (obj == null || label == null)
            {
                return;
            }
            // An item is added only if Items.Contains(label) is false, so repeated labels do not
            // add entries.
            if (!this.comboBox.Items.Contains(label))
            {
                this.comboBox.Items.Add(label, obj);
            }
        }

        /// <summary>
        /// Fügt eine Liste von Labels dem Control hinzu.
        /// </summary>
        /// <param name="labels">Enthält die Labels.</param>
        public void AddLabels(IEnumerable<string> labels)
        {
            // A null sequence throws from Distinct. Null labels inside it are dropped by AddLabel.
            foreach (var label in labels.Distinct())
            {
                AddLabel(label);
            }
        }

        /// <summary>
        /// Tritt ein wenn die Auswahl im ComboboxControl geändert wurde.
        /// </summary>
        public event System.EventHandler SelectedValueChanged
        {
            // Handlers are attached to the inner combo box, so the sender is the combo box, not
            // this control.
            add { this.comboBox.SelectedValueChanged += value; }
            remove { this.comboBox.SelectedValueChanged -= value; }
        }

        /// <summary>
        /// Liefert oder setzt das aktuell ausgewählte Element des Control.
        /// </summary>
        public object SelectedValue
        {
            get { return this.comboBox.SelectedValue; }
            set { this.comboBox.SelectedValue = value; }
        }

        /// <summary>
        /// Setzt oder liefert den Text im Samplescontrol.
        /// </summary>
        public string LabelText
        {
            get { return this.lbl.Text; }
            set { this.lbl.Text = value; }
        }

    }
}
