/*
 * Wraps a Border, an inner Label and a Scroll element from the XAML behind one control whose
 * dependency properties forward their values to those parts, and turns a left press followed by a
 * left release on the border into a Click event. Each property-changed callback copies the new
 * value from this control to the matching element, so the parts only change when a property is set
 * to a value different from its current one. Hover highlighting and click detection share the
 * ClickOn and SaveBorderBrush state across the four mouse handlers.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace ControllerSetting
{
    /// <summary>
    /// CustomLabel.xaml の相互作用ロジック
    /// </summary>
    public partial class CustomLabel : UserControl
    {
        public CustomLabel()
        {
            InitializeComponent();

            // Seeds the saved brush with the current value so MouseLeave has a brush to restore
            // even if it runs before any highlighted MouseEnter has stored one.
            SaveBorderBrush = this.BorderBrush;

            // No press is pending until a left button down arrives on the border.
            ClickOn = false;
        }

        #region Property

        /// <summary>
        /// Border brush in effect before the highlight was applied; MouseEnter writes it and
        /// MouseLeave puts it back.
        /// </summary>
        private Brush SaveBorderBrush { get; set; }

        /// <summary>
        /// True between a left press on the border and either the matching release or the pointer
        /// leaving; only a release while it is true raises Click.
        /// </summary>
        private bool ClickOn { get; set; }

        public int ListNo { get; set; }

        public int NumValue { get; set; }
        #endregion

        #region Event method
        /// <summary>
        /// Raised by OnClick after a press and a release both happen on the border without the
        /// pointer leaving in between.
        /// </summary>
        public event EventHandler<EventArgs> Click;
        #endregion

        #region DP (DependencyProperty)

        /// <summary>
        /// These properties reuse the names of inherited Control properties but are registered on
        /// CustomLabel, so values set through this type reach the inner Border or Label by way of
        /// the callbacks rather than the UserControl's own inherited properties.
        /// </summary>
        public Brush BorderBrush
        {
            get { return (Brush)GetValue(BorderBrushProperty); }
            set { SetValue(BorderBrushProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BorderBrush. This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BorderBrushProperty =
            DependencyProperty.Register("BorderBrush", typeof(Brush), typeof(CustomLabel), new UIPropertyMetadata(new SolidColorBrush(Colors.Transparent), OnBorderBrush));

        /// <summary>
        /// Each callback casts the sender back to CustomLabel and reads the new value from its
        /// property rather than from e; a sender of any other type is ignored.
        /// </summary>
        private static void OnBorderBrush(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Border.BorderBrush = label.BorderBrush;
            }
        }

        public Thickness BorderThickness
        {
            get { return (Thickness)GetValue(BorderThicknessProperty); }
            set { SetValue(BorderThicknessProperty, value); }
        }

        // Using a DependencyProperty as the backing store for BorderThickness.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BorderThicknessProperty =
            DependencyProperty.Register("BorderThickness", typeof(Thickness), typeof(CustomLabel), new UIPropertyMetadata(new Thickness(), OnBorderThickness));

        private static void OnBorderThickness(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Border.BorderThickness = label.BorderThickness;
            }
        }

        public CornerRadius CornerRadius
        {
            get { return (CornerRadius)GetValue(CornerRadiusProperty); }
            set { SetValue(CornerRadiusProperty, value); }
        }

        // Using a DependencyProperty as the backing store for CornerRadius.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty CornerRadiusProperty =
            DependencyProperty.Register("CornerRadius", typeof(CornerRadius), typeof(CustomLabel), new UIPropertyMetadata(new CornerRadius(), OnCornerRadius));

        private static void OnCornerRadius(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Border.CornerRadius = label.CornerRadius;
            }
        }

        public string Content
        {
            get { return (string)GetValue(ContentProperty); }
            set { SetValue(ContentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Content.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty ContentProperty =
            DependencyProperty.Register("Content", typeof(string), typeof(CustomLabel), new UIPropertyMetadata("", OnContent));

        private static void OnContent(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Label.Content = label.Content;
            }
        }

        public VerticalAlignment VerticalContentAlignment
        {
            get { return (VerticalAlignment)GetValue(VerticalContentAlignmentProperty); }
            set { SetValue(VerticalContentAlignmentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for VerticalAlignment.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty VerticalContentAlignmentProperty =
            DependencyProperty.Register("VerticalContentAlignment", typeof(VerticalAlignment), typeof(CustomLabel), new UIPropertyMetadata(VerticalAlignment.Top, OnVerticalContentAlignment));

        private static void OnVerticalContentAlignment(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Label.VerticalContentAlignment = label.VerticalContentAlignment;
            }
        }

        public HorizontalAlignment HorizontalContentAlignment
        {
            get { return (HorizontalAlignment)GetValue(HorizontalContentAlignmentProperty); }
            set { SetValue(HorizontalContentAlignmentProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HorizontalAlignment.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HorizontalContentAlignmentProperty =
            DependencyProperty.Register("HorizontalContentAlignment", typeof(HorizontalAlignment), typeof(CustomLabel), new UIPropertyMetadata(HorizontalAlignment.Left, OnHorizontalContentAlignment));

        private static void OnHorizontalContentAlignment(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Label.HorizontalContentAlignment = label.HorizontalContentAlignment;
            }
        }

        public Brush Background
        {
            get { return (Brush)GetValue(BackgroundProperty); }
            set { SetValue(BackgroundProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Background.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty BackgroundProperty =
            DependencyProperty.Register("Background", typeof(Brush), typeof(CustomLabel), new UIPropertyMetadata(new SolidColorBrush(Colors.Transparent), OnBackground));

        private static void OnBackground(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Border.Background = label.Background;
            }
        }

        public double LabelWidth
        {
            get { return (double)GetValue(LabelWidthtProperty); }
            set { SetValue(LabelWidthtProperty, value); }
        }

        // Using a DependencyProperty as the backing store for LabelWidth.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty LabelWidthtProperty =
            DependencyProperty.Register("LabelWidth", typeof(double), typeof(CustomLabel), new UIPropertyMetadata((double)0, OnLabelWidth));

        /// <summary>
        /// Because the default is 0 and callbacks run only on a change, the Label keeps the width
        /// from its XAML until LabelWidth is set to a non-zero value; setting 0 after that makes
        /// the width zero rather than automatic.
        /// </summary>
        private static void OnLabelWidth(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Label.Width = label.LabelWidth;
            }
        }

        public Thickness Padding
        {
            get { return (Thickness)GetValue(PaddingProperty); }
            set { SetValue(PaddingProperty, value); }
        }

        // Using a DependencyProperty as the backing store for Padding.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty PaddingProperty =
            DependencyProperty.Register("Padding", typeof(Thickness), typeof(CustomLabel), new UIPropertyMetadata(new Thickness(), OnPadding));

        private static void OnPadding(DependencyObject obj, DependencyPropertyChangedEventArgs e)
        {
            CustomLabel label = obj as CustomLabel;
            if (label != null)
            {
                label.Label.Padding = label.Padding;
            }
        }

        /// <summary>
        /// No change callback: HighLight is only read when the pointer enters or leaves, so
        /// switching it takes effect at the next enter or leave.
        /// </summary>
        public bool HighLight
        {
            get { return (bool)GetValue(HighLightProperty); }
            set { SetValue(HighLightProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HighLight.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HighLightProperty =
            DependencyProperty.Register("HighLight", typeof(bool), typeof(CustomLabel), new UIPropertyMetadata(false));

        /// <summary>
        /// Read at MouseEnter time, so changing it while the pointer is already over the border
        /// does not repaint until the next enter.
        /// </summary>
        public Brush HighLightBrush
        {
            get { return (Brush)GetValue(HighLightBrushProperty); }
            set { SetValue(HighLightBrushProperty, value); }
        }

        // Using a DependencyProperty as the backing store for HighLightBrush.  This enables animation, styling, binding, etc...
        public static readonly DependencyProperty HighLightBrushProperty =
            DependencyProperty.Register("HighLightBrush", typeof(Brush), typeof(CustomLabel), new UIPropertyMetadata(new SolidColorBrush(Colors.Black)));
        #endregion

        /// <summary>
        /// Pass-through to the Scroll element, letting callers read the scroll range and move the
        /// horizontal position without touching the named element; the setter scrolls rather than
        /// storing a value.
        /// </summary>
        public double ScrollableWidth { get { return Scroll.ScrollableWidth; } }
        public double ViewportWidth { get { return Scroll.ViewportWidth; } }
        public double HorizontalOffset { get { return Scroll.HorizontalOffset; } set { Scroll.ScrollToHorizontalOffset(value); } }

        /// <summary>
        /// Highlighting widens the border by one unit on each side and swaps in HighLightBrush; it
        /// writes the Border element directly, so the BorderThickness and BorderBrush properties of
        /// this control keep their set values.
        /// </summary>
        private void Border_MouseEnter(object sender, MouseEventArgs e)
        {
            if (HighLight)
            {
                // Thickness is a struct, so the copy is edited and assigned back; for example a
                // thickness of 1 on every side becomes 2 while hovered.
                Thickness thickness = this.Border.BorderThickness;
                thickness.Left += 1d;
                thickness.Top += 1d;
                thickness.Right += 1d;
                thickness.Bottom += 1d;
                this.Border.BorderThickness = thickness;

                // The brush is saved at each enter so that a BorderBrush set since the last hover
                // is the one restored on leave.
                SaveBorderBrush = this.Border.BorderBrush;
                this.Border.BorderBrush = HighLightBrush;
            }
        }

        private void Border_MouseLeave(object sender, MouseEventArgs e)
        {
            if (HighLight)
            {
                // Undoes the enter step, so a hovered thickness of 2 returns to 1.
                Thickness thickness = this.Border.BorderThickness;
                thickness.Left -= 1d;
                thickness.Top -= 1d;
                thickness.Right -= 1d;
                thickness.Bottom -= 1d;
                this.Border.BorderThickness = thickness;

                this.Border.BorderBrush = SaveBorderBrush;
            }
            // Leaving cancels a pending press, so pressing on the border, dragging out and
            // releasing elsewhere, or after coming back, raises no Click.
            if (ClickOn)
            {
                ClickOn = false;
            }
        }

        private void Border_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            ClickOn = true;
        }

        /// <summary>
        /// Raises Click only when the press also started on this border; the flag is cleared first
        /// so one press gives at most one Click.
        /// </summary>
        private void Border_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (ClickOn)
            {
                ClickOn = false;
                OnClick(EventArgs.Empty);
            }
        }

        /// <summary>
        /// Protected virtual so a derived control can change how Click is raised or add behavior
        /// around it.
        /// </summary>
        protected virtual void OnClick(EventArgs e)
        {
            // The handler list is copied to a local so an unsubscribe between the null check and
            // the call cannot make the invocation hit null.
            EventHandler<EventArgs> click = this.Click;
            if (click != null)
            {
                click(this, e);
            }
        }
    }
}
