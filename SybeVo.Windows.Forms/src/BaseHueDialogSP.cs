/*
 * Lets a keys-only device pick a base hue by number: the constructor builds a label, a 0..511
 * number box, a colour sample panel and a Select/Cancel menu. Form_Load shows the current Index
 * and lays the controls out in a centred column scaled by DisplayExpand. Each change of the box
 * repaints the sample through BaseHueIndex.Get. Enter or Select set DialogResult to OK, which
 * closes the modal form, and Form_Closing then writes Color and Index back for OK or clears them
 * for Cancel.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;
using System.Globalization;
using SybeVo.WMDevice.ColorDialog;

namespace SybeVo.Windows.Forms {
	/// <summary>
	/// Smartphone variant of the base hue dialog, for a device with keys only. Up and Down step the
	/// index 0..511 in the number box, the sample shows its colour, and Enter or the Select menu
	/// item choose it.
	/// </summary>
	public sealed class BaseHueDialogSP : BaseHueDialog {
    private Label BaseHue_Label;
    private NumericUpDown BaseHue_Value;
    private Panel BaseHue_Color;
    private MainMenu mainMenu1;
    private MenuItem MenuAction;
    private MenuItem MenuCancel;

    public BaseHueDialogSP() {
      culture = CultureInfo.CurrentCulture;
      // ls must be set before InitializeComponent runs, because that method reads its Color,
      // Select and Cancel texts.
      ls = new LoadString(PlatformInfo.GetPlatform(), PlatformInfo.GetPlatformEdition(PlatformInfo.GetPlatform()));
      InitializeComponent();
    }

    private void InitializeComponent() {
      BaseHue_Label = new Label();
      BaseHue_Label.Parent = this;
      BaseHue_Label.Text = ls.Color;

      BaseHue_Value = new NumericUpDown();
      BaseHue_Value.Parent = this;
      BaseHue_Value.Maximum = 511;
      BaseHue_Value.ValueChanged += new EventHandler(BaseHue_Value_ValueChanged);
      BaseHue_Value.KeyDown += new KeyEventHandler(BaseHue_Value_KeyDown);

      BaseHue_Color = new Panel();
      BaseHue_Color.Parent = this;

      mainMenu1 = new MainMenu();
      MenuAction = new MenuItem();
      MenuCancel = new MenuItem();
      MenuAction.Text = ls.Select;
      MenuAction.Click += new EventHandler(MenuAction_Click);
      MenuCancel.Text = ls.Cancel;
      MenuCancel.Click += new EventHandler(MenuCancel_Click);
      mainMenu1.MenuItems.Add(MenuAction);
      mainMenu1.MenuItems.Add(MenuCancel);
      Menu = mainMenu1;
      Text = ls.Color;
      Load += new EventHandler(Form_Load);
      Closing += new CancelEventHandler(Form_Closing);
      Font = new Font(FontFamily.GenericSansSerif, 9F, FontStyle.Regular);
      ControlBox = false;
      FormBorderStyle = FormBorderStyle.FixedDialog;
    }

    private void Form_Load(object sender, EventArgs e) {
      BaseHue_Label.Font = this.Font;
      // Shows the caller's Index; the sample is painted even when it is the box's own 0.
      BaseHue_Value.Value = Index;
      BaseHue_Color.BackColor = BaseHueIndex.Get(Index);

      int width = Screen.PrimaryScreen.Bounds.Width;
      // Centres the 120-unit column, e.g. a 240-pixel-wide screen with DisplayExpand 1 gives left
      // = (240 - 120) / 2 = 60.
      int left = (width - 120 * DisplayExpand) / 2;
      ClientSize = new Size(width, Screen.PrimaryScreen.WorkingArea.Height);
      BaseHue_Label.Bounds = new Rectangle(left, 20 * DisplayExpand, 120 * DisplayExpand, 20 * DisplayExpand);
      BaseHue_Value.Bounds = new Rectangle(left, BaseHue_Label.Bottom + 4 * DisplayExpand, 120 * DisplayExpand, 22 * DisplayExpand);
      BaseHue_Color.Bounds = new Rectangle(left, BaseHue_Value.Bottom + 10 * DisplayExpand, 120 * DisplayExpand, 72 * DisplayExpand);
      BaseHue_Value.Focus();
    }

    private void Form_Closing(object sender, CancelEventArgs e) {
      // As in the PocketPC dialog: OK takes the number box, Cancel gives Color.Empty and 0.
      switch(this.DialogResult) {
        case DialogResult.OK:
          Color = BaseHueIndex.Get(Convert.ToInt32(BaseHue_Value.Value));
          Index = Convert.ToInt32(BaseHue_Value.Value);
        break;
        case DialogResult.Cancel:
          Color = Color.Empty;
          Index = 0;
        break;
      }
    }

    private void BaseHue_Value_ValueChanged(object sender, EventArgs e) {
      BaseHue_Color.BackColor = BaseHueIndex.Get((int)BaseHue_Value.Value);
    }

    private void BaseHue_Value_KeyDown(object sender, KeyEventArgs e) {
      if(e.KeyCode == Keys.Enter) this.DialogResult = DialogResult.OK;
    }

    private void MenuAction_Click(object sender, EventArgs e) {
      this.DialogResult = DialogResult.OK;
    }

    private void MenuCancel_Click(object sender, EventArgs e) {
      this.DialogResult = DialogResult.Cancel;
    }
	}
}
