/*
 * A dialog on the host's MaxForm base collects a name for a new mesh compound and a "use UVs"
 * choice, which callers read back through CompoundName and UseUV. While the user types, the OK
 * button is disabled and a red warning is shown when the text is empty or already names an
 * operator. When the dialog closes with OK, the name is first rewritten so that every non-word
 * character becomes an underscore. It is then checked again, and the close is cancelled if the
 * name is empty, names an operator, or names an existing compound file the user chooses not to
 * overwrite.
 */
using System;
using System.Windows.Forms;
using Viper3dsMaxBridge;
using ProceduralContentActions.Resources;
using System.Text.RegularExpressions;
using MaxCustomControls;

namespace ProceduralContentActions
{
    public class NewMeshCompoundDialog : MaxForm
    {
        #region Constructors

        public NewMeshCompoundDialog()
        {
            InitializeComponent();

            // This handler sees the DialogResult that buttonOK's designer setting assigns, so it
            // can validate only accepted closes.
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(MeshCompound_FormClosing);
            // Gives the name box keyboard focus when the dialog opens, so the user can type
            // straight away.
            this.ActiveControl = compoundName;
            // Colours come from the host UI theme service, so the text box and buttons match the
            // application's colour scheme.
            compoundName.BackColor = ManagedServices.CuiUpdater.GetInstance().GetButtonDarkShadow(false);
            compoundName.ForeColor = ManagedServices.CuiUpdater.GetInstance().GetTextColor();
            buttonOK.BackColor = ManagedServices.CuiUpdater.GetInstance().GetButtonDarkShadow(false);
            buttonOK.ForeColor = ManagedServices.CuiUpdater.GetInstance().GetTextColor();
            buttonCancel.BackColor = ManagedServices.CuiUpdater.GetInstance().GetButtonDarkShadow(false);
            buttonCancel.ForeColor = ManagedServices.CuiUpdater.GetInstance().GetTextColor();
            compoundName.TextChanged += new EventHandler(MeshCompound_TextChanged);
            ToolTip toolTip = new ToolTip();
            toolTip.SetToolTip(compoundName, Resource.CompoundTooltip);
            // Pressing Enter clicks OK, so that path goes through the same FormClosing validation.
            AcceptButton = buttonOK;
        }
        #endregion
        #region Properties

        public string CompoundName
        {
            get { return compoundName.Text; }
            set { compoundName.Text = value; }
        }

        public bool UseUV
        {
			get{ return useUVs.Checked; }
            set { useUVs.Checked = value;  }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Replaces each character matched by \W (anything other than a letter, digit or
        /// underscore) with one underscore, so the length is unchanged; for example, "rock pile-2"
        /// becomes "rock_pile_2".
        /// </summary>
        public static string AlphaNumericalizeName(string baseName)
        {
            return regex.Replace(baseName, "_");
        }

        #endregion
        #region Private Methods

        /// <summary>
        /// Any DialogResult other than OK, including Cancel and the close box, lets the form close
        /// without checks.
        /// </summary>
        private void MeshCompound_FormClosing(object sender, System.Windows.Forms.FormClosingEventArgs e)
        {
            if (DialogResult == DialogResult.OK)
            {
                // Writing the cleaned name back into the text box raises TextChanged when the text
                // differs, which refreshes the OK button and the warning label.
                CompoundName = AlphaNumericalizeName(CompoundName);
                if (InvalidName(CompoundName))
                {
                    // Keeps the dialog open with the cleaned name in place so the user can edit
                    // it.
                    e.Cancel = true;
                }
            }
        }


        /// <summary>
        /// Runs on every edit of the name box and keeps OK disabled while the current text could
        /// not be accepted.
        /// </summary>
        private void MeshCompound_TextChanged(object sender, EventArgs e)
        {
            try
            {
                TextBox textBox = (TextBox)sender;
                if (textBox.Text.Equals(""))
                {
                    buttonOK.Enabled = false;
                    labelEmptyText.Text = Resource.MeshToCompoundEmptyNameWarning;
                }
                else if (Main.IsOperator(textBox.Text))
                {
                    buttonOK.Enabled = false;
                    labelEmptyText.Text = Resource.MeshToCompoundAlreadyOperatorWarning;
                }
                else
                {
                    buttonOK.Enabled = true;
                    labelEmptyText.Text = "";
                }
            }
            catch (Exception exception)
            {
                // Shows any exception, for example one thrown by Main.IsOperator, in a message box
                // so it does not escape the event handler.
                MessageBox.Show(exception.Message, Resource.TextBoxChangedError, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Returns true when closing must be blocked. If a user compound file with this name
        /// already exists, confirming the overwrite prompt accepts the name, and the operator check
        /// in the else branch is not reached. Otherwise a name that clashes with an operator is
        /// rejected after an information message.
        /// </summary>
        private static bool InvalidName(string name)
        {
            if (String.IsNullOrEmpty(name))
            {
                return true;
            }
            if (System.IO.File.Exists(PCActionCreateCompoundFromMesh.GetUserCompoundFilename(name)))
            {
                if (MessageBox.Show(Resource.UserCompoundExists
                  , Resource.CompoundFileExists, MessageBoxButtons.OKCancel, MessageBoxIcon.Warning) != DialogResult.OK)
                {
                    return true;
                }
            }
            else if (Main.IsOperator(name))
            {
                MessageBox.Show(Resource.RenameOperator
                  , Resource.OperatorExists, MessageBoxButtons.OK, MessageBoxIcon.Information);
                return true;
            }
            return false;
        }


        #endregion
        #region Windows Forms designer generated code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.buttonOK = new System.Windows.Forms.Button();
            this.compoundName = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.useUVs = new System.Windows.Forms.CheckBox();
            this.labelEmptyText = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            this.buttonOK.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.buttonOK.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonOK.Location = new System.Drawing.Point(138, 98);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new System.Drawing.Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = Resource.MeshCompoundDialogButtomOK;
            this.buttonOK.UseVisualStyleBackColor = true;
            // 
            // compoundName
            // 
            this.compoundName.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.compoundName.Location = new System.Drawing.Point(12, 48);
            this.compoundName.Name = "compoundName";
            this.compoundName.Size = new System.Drawing.Size(282, 20);
            this.compoundName.TabIndex = 1;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(12, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(250, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = Resource.MeshCompoundDialogLabel1;
            // 
            // buttonCancel
            // 
            this.buttonCancel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.FlatStyle = System.Windows.Forms.FlatStyle.System;
            this.buttonCancel.Location = new System.Drawing.Point(219, 98);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 3;
            this.buttonCancel.Text = Resource.MeshCompoundDialogButtonCancel;
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // useUVs
            // 
            this.useUVs.AutoSize = true;
            this.useUVs.Checked = true;
            this.useUVs.CheckState = System.Windows.Forms.CheckState.Checked;
            this.useUVs.Location = new System.Drawing.Point(15, 74);
            this.useUVs.Name = "useUVs";
            this.useUVs.Size = new System.Drawing.Size(121, 17);
            this.useUVs.TabIndex = 4;
            this.useUVs.Text = Resource.MeshCompoundDialogUseUVs;
            this.useUVs.UseVisualStyleBackColor = true;
            // 
            // labelEmptyText
            // 
            this.labelEmptyText.AutoSize = true;
            this.labelEmptyText.ForeColor = System.Drawing.Color.IndianRed;
            this.labelEmptyText.Location = new System.Drawing.Point(12, 29);
            this.labelEmptyText.Name = "labelEmptyText";
            this.labelEmptyText.Size = new System.Drawing.Size(0, 13);
            this.labelEmptyText.TabIndex = 5;
            // 
            // NewMeshCompoundDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(306, 132);
            this.Controls.Add(this.labelEmptyText);
            this.Controls.Add(this.useUVs);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.compoundName);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.Name = "NewMeshCompoundDialog";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = Resource.MeshCompoundDialogText;
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
        #region Private Data Members

        private System.ComponentModel.IContainer components;
        private Button buttonOK;
        private TextBox compoundName;
        private Label label1;
        private Button buttonCancel;
        private CheckBox useUVs;
        private Label labelEmptyText;
        /// <summary>
        /// \W is shared by all dialogs and matches one non-word character at a time.
        /// </summary>
        private static Regex regex = new Regex(@"\W");

        #endregion
    }
}
