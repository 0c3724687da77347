/*
 * Extends GhostAdorner with a settable channel number: the visual, adorned element, point and
 * offset go unchanged to the base constructor, and the number is stored afterwards.
 */
namespace ControllerSetting
{
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;

    public class ChannelGhost : GhostAdorner
    {
        public int ChNo
        {
            get;
            set;
        }

        public ChannelGhost(int chNo, System.Windows.Media.Visual visual, System.Windows.UIElement adornedElement, System.Windows.Point point, System.Windows.Point offset)
        : base(visual, adornedElement, point, offset)
        {
            this.ChNo = chNo;
        }
    }
}
