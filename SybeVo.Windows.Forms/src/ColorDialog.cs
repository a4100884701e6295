/*
 * Shows a full-screen color picker made of a title label and a panel of swatches, driven by keys
 * or menu items. The constructor sets up `ls` and then calls `InitializeComponent`, which builds
 * the controls, the menu and the form event handlers. On Load, `SetForm` lays the controls out,
 * and `InitializePalettes` adds one element to `pc` for each color in `cc.Palette`. Enter, the
 * Select menu and a swatch click all go through `ActionClose`, which stores `Color` and sets the
 * result to OK. Cancel sets the result to Cancel, and `Closing` then resets `Color` to
 * `Color.Empty`.
 */
using System;
using System.Reflection;
using System.Drawing;
using System.Windows.Forms;
using System.Resources;
using System.Globalization;
using SybeVo.Windows.Forms.Palette;
using SybeVo.WMDevice.ColorDialog;

namespace SybeVo.Windows.Forms {
	/// <summary>
  /// This class is a dialog to choice a color for Smartphone.
	/// </summary>
  public class ColorDialog : DialogBase {
		
		#region protected and internal field
		
		protected Label PaletteTitle;

    protected Panel PalettePanel;

    private MainMenu mainMenu1;
    private MenuItem MenuAction;
    private MenuItem MenuCancel;

    internal ColorCode cc = ColorCode.GetInstance();

    internal PaletteControl pc = new PaletteControl();

    protected CultureInfo culture;
    protected ResourceManager resMan;

    internal LoadString ls;
		#endregion


		#region Property
		
		public Color Color = Color.Empty;
		#endregion


		#region Constructor

    //Constructer
    public ColorDialog() {
      //Create resource manager.
      this.culture = CultureInfo.CurrentCulture;
      this.resMan = new ResourceManager( "ColorDialog.ColorDialog", GetType().Assembly );
      // This must run before `InitializeComponent`, which reads `ls` for the label, menu and title
      // texts.
      this.ls = new LoadString(PlatformInfo.GetPlatform(), PlatformInfo.GetPlatformEdition(PlatformInfo.GetPlatform()));

      // Initializes the InitializeComponent.
      InitializeComponent();
    }
		#endregion
		
		
		#region protected and internal methods
		
    //Initializes the component.
    protected virtual void InitializeComponent() {
      //Creates the component.
      this.PaletteTitle =  new Label();
      this.PalettePanel =  new Panel();
      this.mainMenu1 = new MainMenu();
      this.MenuAction = new MenuItem();
      this.MenuCancel = new MenuItem();


      this.PaletteTitle.Text = ls.Color;
      this.PaletteTitle.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
      this.PaletteTitle.Parent = this;
      this.PalettePanel.Parent = this;

      this.MenuAction.Text = ls.Select;
      this.MenuAction.Click += new System.EventHandler(this.MenuAction_Click);

      this.MenuCancel.Text = ls.Cancel;
      this.MenuCancel.Click += new System.EventHandler(this.MenuCancel_Click);

      this.mainMenu1.MenuItems.Add(this.MenuAction);
      this.mainMenu1.MenuItems.Add(this.MenuCancel);

      this.Menu = this.mainMenu1;
      
      this.Text = ls.Color;

      this.Load += new System.EventHandler(this.ColorDialog_Load);
      this.Closing +=new System.ComponentModel.CancelEventHandler(this.ColorDialog_Closing);
      this.GotFocus += new System.EventHandler(this.ColorDialog_GotFocus);
      this.KeyDown += new KeyEventHandler(this.ColorDialog_KeyDown);


      this.Font = new Font(FontFamily.GenericSansSerif, 9, FontStyle.Regular);
      this.ControlBox = false;
      this.FormBorderStyle = FormBorderStyle.FixedDialog;
    }

    //Puts Color palette on screen.
    internal virtual void InitializePalettes(IPaletteControl paletteController, Panel panel) {
      //focus drawer for PaletteElement.
      FillPaletteColor fillPalette= new FillPaletteColor(new Rectangle(4*DisplayExpand, 4*DisplayExpand, 9*DisplayExpand, 9*DisplayExpand), 
                                                           Color.FromArgb(172, 168, 153), DisplayExpand);
      // These drawer instances are shared by every palette element rather than created once per
      // swatch.
      FillBackColor fillWhite = new FillBackColor(Color.White);
      FillBackColor fillBeige = new FillBackColor(Color.Beige);
      DrawFocusFrame focusFrame = new DrawFocusFrame(Color.FromArgb(0, 0, 128), 
                                                 new Rectangle(0*DisplayExpand, 0*DisplayExpand, 17*DisplayExpand, 17*DisplayExpand), DisplayExpand);
      //Sets max-row and max-column number to PaletteControl.
      paletteController.MaxColSize = 6;
      // The panel is 144 by 108 logical units, which is 8 by 6 elements of 18 units each.
      paletteController.MaxRowSize = 8;
      paletteController.ColMargin = 0;
      paletteController.RowMargin = 0;
      // A click on any element closes the dialog with that element's color through
      // `ElementClickEvent`.
      paletteController.ElementClickEvent += new ElementClickEventHandler(ElementClickEvent);

      foreach (Color color in cc.Palette) {
        PaletteElement paletteElement = new PaletteElement( new Size(18*DisplayExpand, 18*DisplayExpand), color );
        // Unfocused elements get a white background, while focused ones get a beige background
        // plus the navy focus frame.
        paletteElement.LostFocusDrawer = new IPaletteElementDraw[] {fillWhite, fillPalette};
        paletteElement.GotFocusDrawer = new IPaletteElementDraw[] {fillBeige, fillPalette, focusFrame};
        paletteController.Add( paletteElement );
      }
      //Puts at specified point.
      paletteController.Locate(panel, 0, 0);
    }
		#endregion


		#region event
    //Colour selection end processing. argument: The selected value
    private void ElementClickEvent(object sender, ElementClickEventArgs e) {
      ActionClose( e.ForeColor );
    }

    //Dialog's load event
    protected virtual void ColorDialog_Load(object sender, EventArgs e) {
      // This is subscribed here rather than in `InitializeComponent`, so the layout is recomputed
      // on resize only after the first `SetForm` below.
      this.Resize += new EventHandler(this.ColorDialog_Resize);
      this.PaletteTitle.Font = this.Font;

      //Size control of ColorDialog.
      SetForm();

      //Start data input to dialog.
      InitializePalettes(this.pc, this.PalettePanel);
      // Focusing the first element means Enter or Select returns a real palette color even before
      // any arrow key is pressed.
      this.pc.FocusIndex = 0;
    }

    //Dialog's closing event
    private void ColorDialog_Closing( Object sender, System.ComponentModel.CancelEventArgs e ) {
      DialogResult result = this.DialogResult;
      // Only a Cancel result clears `Color`, and any other result keeps the value that
      // `ActionClose` stored.
      if( result != DialogResult.Cancel ) return ;
      this.Color = Color.Empty;
    }

    //Forcibly-displayed processing.
    protected void ColorDialog_Resize(object sender, EventArgs e) {
      // Size control of ColorDialog.
      SetForm();
    }

    //Dialog's focus event
    protected void ColorDialog_GotFocus(object sender , EventArgs e) {
      Focus();
    }

    //Size control of ColorDialog.
    protected virtual void SetForm() {
      //Get device size.
      int width = Screen.PrimaryScreen.Bounds.Width;
      int height = Screen.PrimaryScreen.WorkingArea.Height;
      // At DisplayExpand 1 with a 268-high working area, the margin is (268 - 108) / 4 = 40, which
      // puts the title 40 pixels down.
      int defaultMargin = (height - 108*DisplayExpand)/4;
      // This centers the 144-wide palette horizontally; at width 240, xMargin is 48 and xSize is
      // 144.
      int xMargin = (width - 144*DisplayExpand)/2;
      int xSize = width - xMargin*2;

      //setup the size of Form to maximum.
      this.ClientSize = new Size( width, height );

      // Sets label of the palette.
      this.PaletteTitle.Bounds = new Rectangle( xMargin, defaultMargin, xSize, 21*DisplayExpand );
      // Sets panel of the palette.
      this.PalettePanel.Bounds = new Rectangle( xMargin, this.PaletteTitle.Bottom, xSize, 108*DisplayExpand );
    }

    //Close dialog and set color.
    protected void ActionClose(Color c) {
      this.Color = c;
      // Setting `DialogResult` on a modal form closes it, which raises `Closing` with this result.
      this.DialogResult = DialogResult.OK;
    }

    //Select menu event
    protected virtual void MenuAction_Click(object sender, System.EventArgs e) {
      // This returns whichever swatch currently holds the palette focus.
      ActionClose( pc.GetColor() );
    }

    //Cancel menu event
    private void MenuCancel_Click(object sender, System.EventArgs e) {
      this.DialogResult = DialogResult.Cancel;
    }

    // KeyEvent which accepts KeyEvent of the directional key and Enter key.
    protected virtual void ColorDialog_KeyDown( Object sender, KeyEventArgs e ) {
      // These are separate ifs, so only the branch that matches the pressed key runs; the arrow
      // keys move focus and Enter confirms.
      if( e.KeyCode == Keys.Up    ) pc.Up();
      if( e.KeyCode == Keys.Down  ) pc.Down();
      if( e.KeyCode == Keys.Left  ) pc.Prev();
      if( e.KeyCode == Keys.Right ) pc.Next();
      if( e.KeyCode == Keys.Enter ) ActionClose( pc.GetColor() );
    }
		#endregion
	}
}
