/*
 * Holds a text layer's text and font settings as named properties read and written through
 * GetProperty and SetProperty, and lays out, sizes and draws that text. Each relevant property
 * change reaches OnPropertySet, which calls Invalidate; OnInvalidate then clears the cached Font
 * and _textSize so the next read rebuilds them. OnGetAutoSize measures the text on a screen
 * Graphics and may write that size back into Rectangle. When AutoFontSize is on, FontSize is not
 * stored but worked out from the rectangle by measuring at 20pt and scaling. OnRender turns the
 * text into a GraphicsPath and fills it with the FontColor brush.
 */
using GalriTia.Common.Base;
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Xml.Serialization;
using System.Linq.Expressions;
using System.Linq;
using GalriTia.Common.Localization;
using GalriTia.GrfX.Framework.UserControls.Resources;
using GalriTia.Common.UI.UndoRedo;
using System.Windows.Input;

namespace GalriTia.GrfX.Framework.Composition
{
  [XmlType("TextLayer")]
  public class TextLayer : Layer
  {
    /// <summary>
    /// Cached measured text size; null means the next OnGetAutoSize measures again. OnInvalidate,
    /// OnRenderContextChanged and OnResolveExpressionsChanged clear it.
    /// </summary>
    private SizeF? _textSize;

    #region Properties

    [InvalidatesSize]
    [InvalidatesImageFX]
    [LayerExpression(typeof(string))]
    [XmlElement("Text")]
    public string Text { get { return GetProperty<string>("Text"); } set { SetProperty(value, "Text"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlIgnore]
    public FontFamily FontFamily
    {
      get { return GetProperty<FontFamily>("FontFamily"); }
      set
      {
        // The cached Font is dropped and AutoSize forced on before the null check, so even a null
        // assignment has these effects while leaving the family unchanged.
        SetProperty("Font", null, PropertyObjectChangedNotificationLevel.Size);

        SetProperty("AutoSize", true, PropertyObjectChangedNotificationLevel.Size);

        if (value == null) return;

        // A new FontFamily is built from the name rather than storing the caller's instance;
        // OnCanDisposeOldPropertyValue keeps replaced families from being disposed.
        SetProperty(new FontFamily(value.Name), "FontFamily");
        this.OnNotifyPropertyChanged("FontName");
        this.OnNotifyPropertyChanged("FontBold");
      }
    }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("FontName")]
    public string FontName
    {
      get { return FontFamily.Name; }
      set
      {
        if (string.IsNullOrEmpty(value) || FontFamily.Name == value) return;

        try
        {
          SetProperty("FontFamily", new FontFamily(value));
          this.OnNotifyPropertyChanged("FontName");
        }
        catch (ArgumentException ex)
        {
          // An ArgumentException whose message contains the requested name counts as a missing
          // font and is only logged, so the family stays as it was; any other ArgumentException is
          // rethrown.
          if (ex.Message.Contains(value))
            Singleton<Logger>.Instance.Error(string.Format("Font {0} not found.", value), ex);
          else
            throw;
        }
      }
    }

    [EnablesAutoSize]
    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("FontSize")]
    public float FontSize
    {
      get
      {
        #region Pre Condition
        LayerSizeMode widthSizeMode = WidthSizeMode;
        LayerSizeMode heightSizeMode = HeightSizeMode;

        if (!AutoFontSize || string.IsNullOrEmpty(Text))
          return GetProperty<float>("FontSize");
        #endregion

        // Measures the text with a 20pt font and scales 20 by the ratio of rectangle to measured
        // size. Example: measured 200x40 in a 400x60 rectangle gives stretchX 2 and stretchY 1.5;
        // with both modes in pixels the smaller wins, so floor(20*1.5) = 30.
        Font font = CreateFont(20f);
        SizeF sizeNotScaled = SizeMeasureString(font);

        var rectangle = OnGetRectangle(GetProperty<RectangleF>("Rectangle"), fixAspectRatio: true);
        #region Post Condition
        float stretchX = rectangle.Width / sizeNotScaled.Width;
        float stretchY = rectangle.Height / sizeNotScaled.Height;

        // When exactly one axis is in Percent and the other in Pixel mode, only the Percent axis's
        // stretch sets the size.
        if (widthSizeMode == LayerSizeMode.Percent && heightSizeMode == LayerSizeMode.Pixel)
          return (float)Math.Floor(20f * stretchX);

        if (widthSizeMode == LayerSizeMode.Pixel && heightSizeMode == LayerSizeMode.Percent)
          return (float)Math.Floor(20f * stretchY);

        return (float)Math.Floor(stretchX < stretchY ? 20f * stretchX : 20f * stretchY);
        #endregion
      }
      set
      {
        // Only sizes strictly between 0 and 1500 are applied. Turning AutoFontSize off and storing
        // the size share one undo transaction, so both are undone together.
        if (value > 0 && value < 1500)
        {
          using (var undoRedoTransaction = new UndoRedoTransaction("Change Font Size"))
          {
            AutoFontSize = false;
            SetProperty(value, "FontSize");
          }
        }
        // If the font size if excluded the FontSizeTextBox shows as if the new FontSize is appplied. 
        // When chaing back to the original imported font it shows correctly the rigth font size.
        else
        {
          OnNotifyPropertyChanged("FontSize");
        }
      }
    }

    [InvalidatesSize]
    [InvalidatesImageFX]
    public bool AutoFontSize { get { return GetProperty<bool>("AutoFontSize"); } set { SetProperty(value, "AutoFontSize"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlIgnore]
    public Font Font
    {
      get
      {
        // The Font is built lazily from FontSize and the style flags, then cached until something
        // sets it back to null.
        Font font = GetProperty<Font>("Font");

        if (font != null)
          return font;

        font = CreateFont(FontSize);

        SetProperty(font, PropertyObjectChangedNotificationLevel.Size, "Font");

        return font;
      }
      set
      {
        // Splits the font into the separate properties inside one undo step. It then clears the
        // cached Font so the next read rebuilds it from those properties. A size outside the
        // FontSize range is ignored by that setter.
        using (var undoRedoTransaction = new UndoRedoTransaction("Change Font"))
        {
          FontFamily = value.FontFamily;
          FontSize = value.Size;
          FontBold = ((value.Style & FontStyle.Bold) == FontStyle.Bold);
          FontItalic = ((value.Style & FontStyle.Italic) == FontStyle.Italic);
          FontUnderline = ((value.Style & FontStyle.Underline) == FontStyle.Underline);
          FontStrikeout = ((value.Style & FontStyle.Strikeout) == FontStyle.Strikeout);
          SetProperty(null, PropertyObjectChangedNotificationLevel.Size, "Font");
        }

        this.OnNotifyPropertyChanged("FontName");
      }
    }

    [InvalidatesImageFX]
    [XmlElement("Brush")]
    public XBrush FontColor { get { return GetProperty<XBrush>("FontColor"); } set { SetProperty(value, "FontColor"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("Bold")]
    public bool FontBold { get { return FontFamily.IsStyleAvailable(FontStyle.Regular) ? GetProperty<bool>("FontBold") : true; } set { SetProperty(value, "FontBold"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("Italic")]
    public bool FontItalic { get { return GetProperty<bool>("FontItalic"); } set { SetProperty(value, "FontItalic"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("Underline")]
    public bool FontUnderline { get { return GetProperty<bool>("FontUnderline"); } set { SetProperty(value, "FontUnderline"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("Strikeout")]
    public bool FontStrikeout { get { return GetProperty<bool>("FontStrikeout"); } set { SetProperty(value, "FontStrikeout"); } }

    [InvalidatesImageFX]
    [InvalidatesSize]
    [XmlAttribute("Alignment")]
    public StringAlignment Alignment { get { return GetProperty<StringAlignment>("Alignment"); } set { SetProperty(value, "Alignment"); } }

    [XmlIgnore]
    public StringFormat StringFormat
    {
      get
      {
        // Each read returns a fresh clone, so callers must dispose it, as SizeMeasureString and
        // OnRender do.
        StringFormat format = FontItalic ? (StringFormat)StringFormat.GenericDefault.Clone() : (StringFormat)StringFormat.GenericTypographic.Clone();

        // Alignment is applied only to fixed-size boxes; an auto-sized box is as wide as its text.
        if (!AutoSize)
          format.Alignment = Alignment;

        format.FormatFlags |= StringFormatFlags.NoClip;

        // Counts trailing spaces in the measured width so the box grows as spaces are typed.
        format.FormatFlags |= StringFormatFlags.MeasureTrailingSpaces;

        return format;
      }
    }

    #endregion

    #region Methods

    protected override SizeF? OnGetAutoSize()
    {
      if (_textSize.HasValue)
        return new SizeF(_textSize.Value);

      string text = Text;

      // No text or a non-positive size yields a 10-wide box one line high, and nothing is cached.
      if (FontSize <= 0 || string.IsNullOrEmpty(text))
        return new SizeF(10f, Font.Height);

      SizeF size = SizeMeasureString(Font);
      
      // Text ending in a newline gets one more line height so the empty last line has room.
      if (text.EndsWith(Environment.NewLine))
        _textSize = new SizeF(size.Width, size.Height + Font.Height);
      else
        _textSize = size;

      // Outside undo or redo, with both size modes in pixels and AutoSize on, the measured size
      // goes into Rectangle at the same location. It uses size, so any extra newline height is
      // left out.
      if (!Singleton<UndoRedoHelper>.Instance.UndoOrRedoGoingOn && WidthSizeMode == LayerSizeMode.Pixel && HeightSizeMode == LayerSizeMode.Pixel && AutoSize) 
        SetProperty("Rectangle", new RectangleF(GetProperty<RectangleF>("Rectangle").Location, size), PropertyObjectChangedNotificationLevel.Size);

      return new SizeF(_textSize.Value);
    }

    /// <summary>
    /// Sets defaults: Arial 11pt, black brush, near alignment, AutoSize on and AutoFontSize off.
    /// </summary>
    public TextLayer()
    {
      InitializeProperty(() => this.Alignment, StringAlignment.Near);

      InitializeProperty(() => this.AutoSize, true);

      InitializeProperty(() => this.AutoFontSize, false);

      InitializeProperty(() => this.FontBold);

      InitializeProperty(() => this.FontColor, new XBrush((Brush)Brushes.Black.Clone()));

      InitializeProperty(() => this.FontItalic);

      InitializeProperty(() => this.Font);

      InitializeProperty(() => this.FontFamily, new FontFamily("Arial"));

      InitializeProperty(() => this.FontSize, 11.0f);

      InitializeProperty(() => this.FontUnderline);

      InitializeProperty(() => this.FontStrikeout);

      InitializeProperty(() => this.Text);
    }

    /// <summary>
    /// Notifies FontSize because in auto mode its value derives from sizes that may have changed.
    /// </summary>
    protected override void OnInvalidate()
    {
      this.SetProperty("Font", null, PropertyObjectChangedNotificationLevel.Size);

      _textSize = null;

      this.OnNotifyPropertyChanged("FontSize");
    }

    protected override bool OnCanDisposeOldPropertyValue(IDisposable oldValue)
    {
      // Replaced FontFamily values are never disposed; other disposables follow the base rule.
      if (oldValue is FontFamily)
        return false;

      return base.OnCanDisposeOldPropertyValue(oldValue);
    }

    protected override void OnRenderContextChanged()
    {
      this.SetProperty("Font", null, PropertyObjectChangedNotificationLevel.Size);
      _textSize = null;
    }

    protected override void OnResolveExpressionsChanged()
    {
      _textSize = null;
    }

    /// <summary>
    /// In a placeholder AutoSize is turned off, and OnPropertySetting then blocks turning it back
    /// on.
    /// </summary>
    protected override void OnAddedInPlaceholder()
    {
      AutoSize = false;

      OnNotifyPropertyChanged("AllowTransformation");
    }

    protected Font CreateFont(float fontSize)
    {
      FontStyle fontStyle = FontStyle.Regular;

      // Bold is assigned rather than OR'd because fontStyle still holds Regular (zero) here.
      if (FontBold)
        fontStyle = FontStyle.Bold;

      if (FontItalic)
        fontStyle |= FontStyle.Italic;

      if (FontUnderline)
        fontStyle |= FontStyle.Underline;

      if (FontStrikeout)
        fontStyle |= FontStyle.Strikeout;

      FontStyle? possibleFontStyle = CheckAndCorrectFontStyle(fontStyle);

      // Falls back to Arial with the requested style when the family supports neither that style,
      // Regular nor Bold.
      if (possibleFontStyle == null)
        return new Font("Arial", fontSize, fontStyle);
      else
        return new Font(FontFamily, fontSize, possibleFontStyle.Value);
    }

    /// <summary>
    /// Tries the requested style, then Regular, then Bold. Example: italic underline on a family
    /// lacking it but with Regular returns plain Regular, dropping every flag.
    /// </summary>
    private FontStyle? CheckAndCorrectFontStyle(FontStyle fontStyle)
    {
      if (FontFamily.IsStyleAvailable(fontStyle)) return fontStyle;
      if (FontFamily.IsStyleAvailable(FontStyle.Regular)) return FontStyle.Regular;
      if (FontFamily.IsStyleAvailable(FontStyle.Bold)) return FontStyle.Bold;

      return null;
    }

    private SizeF SizeMeasureString(Font font)
    {
      #region Pre Condition
      if (this.IsDisposed)
        return SizeF.Empty;
      #endregion

      #region Post Condition
      StringFormat format = StringFormat;

      // A Graphics for the desktop window gives a screen context for measuring, independent of the
      // render target.
      using (Graphics graphics = Graphics.FromHwnd(IntPtr.Zero))
      {
        // Fixed-size layers measure within their actual bounds so wrapping matches the box; in
        // either auto mode a 10000x10000 limit leaves the text practically unbounded.
        SizeF returnSize = ((!AutoSize && !AutoFontSize)) ?
          graphics.MeasureString(Text, font, new SizeF(ActualWidth, ActualHeight), format) :
          graphics.MeasureString(Text, font, new SizeF(10000, 10000), format);

        format.Dispose();

        // Adds one pixel to each dimension of the measured size.
        return new SizeF(returnSize.Width + 1f, returnSize.Height + 1f);
      }
      #endregion
    }

    protected override void OnLayerAddedToEditor(object sender, UserControls.LayerAddedToProfileEditorEventArgs eventArgs)
    {
      // Cloned layers skip the insert cursor and placement mode setup.
      if (IsCloned)
        return;

      eventArgs.InsertCursor = Cursors.IBeam;

      eventArgs.LayerAddedToProfileEditorMode = UserControls.LayerAddedToProfileEditorMode.AddOnClick;

      // An empty layer takes its Name as text so it shows something once placed.
      if (string.IsNullOrEmpty(Text))
        Text = Name;
    }

    protected override bool OnPropertySetting(string propertyName, object oldValue, object newValue)
    {
      if (propertyName == "AutoSize" && IsInPlaceholder)
      {
        // Inside a placeholder any attempt to switch AutoSize on is refused.
        if (newValue as bool? == true)
          return false;
      }

      return base.OnPropertySetting(propertyName, oldValue, newValue);
    }

    protected override void OnPropertySet(string propertyName, object oldValue, object newValue)
    {
      base.OnPropertySet(propertyName, oldValue, newValue);

      switch(propertyName)
      {
        case "Alignment":
        case "FontSize":
        case "AutoFontSize":
        case "FontName":
        case "FontBold":
        case "FontItalic":
        case "FontUnderline":
        case "FontStrikeout":
        case "WidthSizeMode":
        case "HeightSizeMode":
        case "Text":
        case "FontFamily":
          Invalidate();
          break;
        case "Rectangle":
          RectangleF oldRectangle = (RectangleF)oldValue;
          RectangleF newRectangle = (RectangleF)newValue;

          // Moving the rectangle without resizing leaves the cached layout valid; only a size
          // change remeasures.
          if (oldRectangle.Size.Equals(newRectangle.Size) == false)
            Invalidate();
          break;
      }
    }

    protected override bool OnGetTrimTransparentPixels()
    {
      return AutoFontSize == false && AutoSize == false;
    }

    protected override void OnRender(Graphics graphics)
    {
      graphics.TextRenderingHint = this.Profile.TextRenderingQuality;

      // Points to pixels: at 96 dpi the factor is 96/72 = 1.333, so 12pt becomes 16px.
      float pointToPixelMultiplier = graphics.DpiY / 72;

      RectangleF rectangle = Rectangle;
      // An auto-sized rectangle is scaled by the same factor; a fixed one is used as is.
      SizeF size = AutoSize ? new SizeF(rectangle.Size.Width * pointToPixelMultiplier, rectangle.Size.Height * pointToPixelMultiplier) : rectangle.Size;

      GraphicsPath path = new GraphicsPath();

      using (StringFormat format = StringFormat)
      {
        // The path is laid out from the origin; AddString takes the em size in pixels, hence the
        // conversion.
        path.AddString(Text, Font.FontFamily, (int)Font.Style, Font.SizeInPoints * pointToPixelMultiplier, new RectangleF(PointF.Empty, size), format);
      }

      graphics.FillPath(FontColor.Brush, path);
    }
    #endregion
  }
}
