/*
 * Paints a brush of a visual on another element's adorner layer, so that the copy follows the
 * mouse during a drag. The constructor measures the visual and attaches the adorner to the layer.
 * Each set of CurrentPoint triggers OnRender, which draws at the point plus the fixed offset.
 * Detach removes the adorner from the same layer.
 */
using System.Windows;
using System.Windows.Documents;
using System.Windows.Media;

namespace ControllerSetting
{
    /// <summary>
    /// ドラッグ中にマウスに追従するゴースト
    /// </summary>
    public class GhostAdorner : Adorner
    {
        private AdornerLayer layer;
        private VisualBrush brush;
        private Size size;
        private Point offset;
        private Point currentPoint;

        /// <summary>
        /// 現在のマウス座標（装飾対象要素の座標）、設定で再描画
        /// </summary>
        public Point CurrentPoint
        {
            get { return currentPoint; }
            set
            {
                currentPoint = value;
                InvalidateVisual();
            }
        }

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="visual">描画する要素</param>
        /// <param name="adornedElement">装飾対象要素</param>
        /// <param name="point">マウス座標</param>
        /// <param name="offset">描画位置のずれ</param>
        public GhostAdorner(Visual visual, UIElement adornedElement, Point point, Point offset)
            : base(adornedElement)
        {
            // ドロップ先の判定を邪魔しない
            IsHitTestVisible = false;
            brush = new VisualBrush(visual);
            size = VisualTreeHelper.GetDescendantBounds(visual).Size;
            this.offset = offset;
            currentPoint = point;

            // An adorner layer must exist above the adorned element, because the result is used
            // straight away by Add.
            layer = AdornerLayer.GetAdornerLayer(adornedElement);
            layer.Add(this);
        }

        /// <summary>
        /// 装飾レイヤーから外す
        /// </summary>
        public void Detach()
        {
            layer.Remove(this);
        }

        protected override void OnRender(DrawingContext drawingContext)
        {
            // Example: mouse at (100, 40) with offset (-20, -10) puts the top-left corner at (80,
            // 30); the rectangle has the visual's measured size, and the null pen draws no
            // outline.
            Point pos = new Point(currentPoint.X + offset.X, currentPoint.Y + offset.Y);
            drawingContext.DrawRectangle(brush, null, new Rect(pos, size));
        }
    }
}
