/*
 * Draws a bar chart from four integer request values and writes it to the response as a GIF.
 * Page_Load reads num1 to num4, adds two differences, and scales every value against the largest
 * absolute value so the tallest bar is 320 pixels. It then draws axes above and below a zero line,
 * labelled ticks, a two-colour legend, paired bars per category and a face image per pair chosen
 * by comparing the pair's bars. All drawing goes onto one 800 by 800 bitmap, which is saved to the
 * output stream last.
 */
using System;
using System.Web;
using System.Drawing;
using System.Drawing.Imaging;
using Zero.WebHelper;

namespace QuadaVan.Report
{
    public partial class ChartNormal : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            #region 整張圖片空白部分
            // Every coordinate below is fixed for this canvas size.
            Bitmap bp = new Bitmap(800, 800);
            Graphics g = Graphics.FromImage(bp);
            g.Clear(Color.White);
            Font font = new Font("Arial", 9);
            // 760 pixels: where the horizontal axis ends, leaving room for its arrow head.
            float maxWidth = bp.Width - 40;
            int maxHeight = 320;
            #endregion 

            #region 得到笑脸图片
            Image happy = Image.FromFile(HttpContext.Current.Server.MapPath("../images/happy.png"));
            Image normal = Image.FromFile(HttpContext.Current.Server.MapPath("../images/normal.png"));
            Image unHappy = Image.FromFile(HttpContext.Current.Server.MapPath("../images/unhappy.png"));
            #endregion

            #region 准备数据 int[] ints

            // A missing or unreadable value becomes 0. Slots 4 and 5 hold num1 minus num3 and num2
            // minus num4, so the difference bars follow the same colour pairing as the first four.
            int[] ints = new int[6];
            ints[0] = RequestHelper.GetInt("num1", 0);
            ints[1] = RequestHelper.GetInt("num2", 0);
            ints[2] = RequestHelper.GetInt("num3", 0);
            ints[3] = RequestHelper.GetInt("num4", 0);
            ints[4] = ints[0] - ints[2];
            ints[5] = ints[1] - ints[3];

            // The largest absolute value, differences included, sets the vertical scale, so
            // negatives scale the same way as positives.
            int max = 0;
            foreach (int i in ints)
            {
                if (Math.Abs(i) > max)
                {
                    max = Math.Abs(i);
                }
            }
            #endregion

            #region 图片绘制 画出坐标轴等

            string[] rowHead = new string[] { 
                Resources.Report.SalaryIncome,  //工资收入
                Resources.Report.PersonalExp,  //个人支出
                Resources.Report.SavingsOverpaid   //差异
            };

            float[] datas = new float[rowHead.Length * 2];
            for (int i = 0; i < ints.Length; i++)
            {
                // A value equal to max becomes 320. For example, with ints {1000, 800, 600, 900,
                // 400, -100}, datas[1] is 256 and datas[5] is -32. The zero check keeps all-zero
                // input from dividing 0 by 0.
                datas[i] = ints[i] == 0 ? 0f : (float)ints[i] / (float)max * maxHeight;
            }

            #region coordinate
            // The origin sits at (55, 420), leaving 320 pixels above and below for bars.
            PointF coordinate = new PointF(55, 420);
            PointF[] heads = new PointF[]{
                new PointF(maxWidth + 15,coordinate.Y),
                new PointF(maxWidth,coordinate.Y - 8),
                new PointF(maxWidth,coordinate.Y + 8)
            };
            // coordinate.X is reused as a y value, so the upward axis tip is at y 40 and the line
            // stops at y 55.
            PointF[] heads2 = new PointF[]{
                new PointF(coordinate.X,coordinate.X - 15),
                new PointF(coordinate.X - 8, coordinate.X),
                new PointF(coordinate.X + 8, coordinate.X)
            };
            // The downward arrow ends at y 775 and carries the negative range.
            PointF[] heads3 = new PointF[]{
                new PointF(coordinate.X,maxWidth + 15),
                new PointF(coordinate.X - 8,maxWidth),
                new PointF(coordinate.X + 8,maxWidth)
            };
            g.DrawLine(Pens.Black, coordinate.X - 3, coordinate.Y, maxWidth, coordinate.Y);
            g.DrawPolygon(Pens.Black, heads);
            g.FillPolygon(new SolidBrush(Color.Black), heads);
            g.DrawString(Resources.Report.ItemType, font, Brushes.Black, new PointF(730, coordinate.Y + 10));
            g.DrawLine(Pens.Black, coordinate, new PointF(coordinate.X, coordinate.X));
            g.DrawPolygon(Pens.Black, heads2);
            g.FillPolygon(new SolidBrush(Color.Black), heads2);
            g.DrawString(Resources.Report.RevenueLvl, font, Brushes.Black, new PointF(0, 7));
            g.DrawLine(Pens.Black, coordinate, new PointF(coordinate.X, maxWidth));
            g.DrawPolygon(Pens.Black, heads3);
            g.FillPolygon(new SolidBrush(Color.Black), heads3);
            #endregion

            int level = 5; //纵坐标的等分
            // 320 / 5 gives ticks every 64 pixels. Labels run from max/5 up to max, mirrored as
            // negatives below the axis.
            int segment = maxHeight / level;

            //纵坐标零点
            g.DrawString(0d.ToString("N0"), font, Brushes.Black, coordinate.X - 40, coordinate.Y - 6);
            for (int i = 0; i < level; i++)
            {
                float eachHeight = ((i + 1) * segment);
                //正坐标线
                PointF st = new PointF(coordinate.X - 3, coordinate.Y - eachHeight);
                PointF ed = new PointF(coordinate.X, coordinate.Y - eachHeight);
                g.DrawLine(Pens.Black, st, ed);
                PointF left = new PointF(coordinate.X - 49, coordinate.Y - eachHeight - 6);
                g.DrawString(((double)1 / level * (i + 1) * max).ToString("N0"), font, Brushes.Black, left);

                //负坐标线
                PointF st2 = new PointF(coordinate.X - 3, coordinate.Y + eachHeight);
                PointF ed2 = new PointF(coordinate.X, coordinate.Y + eachHeight);
                g.DrawLine(Pens.Black, st2, ed2);
                PointF left2 = new PointF(coordinate.X - 54, coordinate.Y + eachHeight - 6);
                g.DrawString(((double)-1 / level * (i + 1) * max).ToString("N0"), font, Brushes.Black, left2);
            }

            // Legend swatches are 55 by 13.75 at x 640. Orange is listed first and yellow second,
            // matching the bar colours by index parity.
            g.FillRectangle(new SolidBrush(Color.Orange), maxWidth - 120, 20, coordinate.X, coordinate.X / 4);
            g.DrawRectangle(Pens.Black, maxWidth - 120, 20, coordinate.X, coordinate.X / 4);
            g.DrawString(" " + Resources.Report.ActualAmt, font, Brushes.Black, maxWidth - 120 + coordinate.X, 20);

            g.FillRectangle(new SolidBrush(Color.Yellow), maxWidth - 120, 20 + coordinate.X / 4, coordinate.X, coordinate.X / 4);
            g.DrawRectangle(Pens.Black, maxWidth - 120, 20 + coordinate.X / 4, coordinate.X, coordinate.X / 4);
            g.DrawString(" " + Resources.Report.BudgetedAmt, font, Brushes.Black, maxWidth - 120 + coordinate.X, 20 + coordinate.X / 4);
            float width = coordinate.X;
            // left3 begins at the origin and moves one width before each even index. The pairs
            // therefore start at x 110, 275 and 440, with a one-bar gap between pairs.
            float left3 = width;
            for (int i = 0; i < datas.Length; i++)
            {
                // Even i takes ind (i+1)/2 plus one and odd i takes (i+1)/2, so both bars of a
                // pair share ind 1, 2 or 3.
                int ind = (i + 1) / 2;
                Color brush = Color.Orange;
                if ((i % 2) == 1)
                {
                    brush = Color.Yellow;
                }
                else
                {
                    ind++;
                    left3 += width;
                }
                // Positive bars rise from the axis. Negative bars start at the axis and hang below
                // it with their absolute height.
                float top = datas[i] > 0 ? coordinate.Y - datas[i] : coordinate.Y;
                g.FillRectangle(new SolidBrush(brush), left3, top, width, Math.Abs(datas[i]));
                g.DrawRectangle(Pens.Black, left3, top, width, Math.Abs(datas[i]));
                if ((i & 1) == 1)
                {
                    Image im = null;
                    // This compares scaled heights, so equal raw values give the normal face.
                    if (datas[i] == datas[i - 1])
                    {
                        im = normal;
                    }
                    else if ((i == 1 || i == 5) && datas[i] < datas[i - 1])
                    {
                        // For pairs 1 and 3 (i 1 and 5), the happy face shows when the yellow bar
                        // is lower than the orange. For pair 2 (i 3), it shows when the yellow bar
                        // is higher.
                        im = happy;
                    }
                    else if (i == 3 && datas[i] > datas[i - 1])
                    {
                        im = happy;
                    }
                    else
                    {
                        im = unHappy;
                    }
                    // left3 - width is the x of the pair's orange bar, so the category name sits
                    // under the pair's left edge.
                    g.DrawString(rowHead[ind - 1], font, Brushes.Black, new PointF(left3 - width, coordinate.Y + 7));
                    // All faces share the row at y 50, each offset to straddle its yellow bar.
                    g.DrawImage(im, left3 - width / 3 + 0, 50);

                }
                left3 += width;
            }
            #endregion

            // The whole image is written only after every element is drawn.
            bp.Save(Response.OutputStream, ImageFormat.Gif);

        }
    }
}
