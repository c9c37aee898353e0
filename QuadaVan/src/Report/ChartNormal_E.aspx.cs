/*
 * Draws an 800x800 GIF bar chart comparing actual and budgeted figures, taken from six request
 * values, and writes it straight to the response. The six inputs are read as three actual/budget
 * pairs, and a fourth pair is derived as the first pair minus the other two. All eight values are
 * scaled against the largest absolute value so the tallest bar spans 320 pixels. The drawing is
 * done in order: axes, tick scale, legend, then the bars with a face image above each pair.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Image = System.Drawing.Image;
using Zero.WebHelper;

namespace QuadaVan.Report
{
    public partial class ChartNormal_E : BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            Bitmap MyBitmap = new Bitmap(800, 800);
            Graphics g = Graphics.FromImage(MyBitmap);
            g.Clear(System.Drawing.Color.White);

            Font f = new Font("Arial", 9f);
            // 760 pixels: the right end of the horizontal axis, and also the bottom end of the
            // downward negative axis.
            float axis_size = MyBitmap.Width - 40;
            int y_height = 320;

            #region Image
                // Each face image is read from disk on every request through a path relative to
                // this page.
                Image Image_happy = Image.FromFile(HttpContext.Current.Server.MapPath("../images/happy.png"));
                Image Image_normal = Image.FromFile(HttpContext.Current.Server.MapPath("../images/normal.png"));
                Image Image_unhappy = Image.FromFile(HttpContext.Current.Server.MapPath("../images/unhappy.png"));
            #endregion

            int[] nums = new int[8];
            nums[0] = RequestHelper.GetInt("num1", 0);
            nums[1] = RequestHelper.GetInt("num2", 0);
            nums[2] = RequestHelper.GetInt("num3", 0);
            nums[3] = RequestHelper.GetInt("num4", 0);
            nums[4] = RequestHelper.GetInt("num5", 0);
            nums[5] = RequestHelper.GetInt("num6", 0);
            // Indices 6 and 7 are the derived pair: index 0 minus 2 minus 4 on the even side,
            // index 1 minus 3 minus 5 on the odd side. For example, 1000 - 600 - 300 gives 100,
            // and a negative result draws a bar below the axis.
            nums[6] = nums[0] - nums[2] - nums[4];
            nums[7] = nums[1] - nums[3] - nums[5];

            // Find Large Y
            int max = 0;
            // Absolute values are used so a large negative result can also set the full bar
            // height.
            foreach (int n in nums)
            {
                if (Math.Abs(n) > max)
                {
                    max = Math.Abs(n);
                }
            }

            string[] lab_names = new string[4] { Resources.Report.Invoicing, Resources.Report.CostofSales, Resources.Report.Expenses, Resources.Report.NetProfit };

            // Values
            float[] val = new float[lab_names.Length * 2];
            for (int i = 0; i < nums.Length; i++)
            {
                // The zero check stops a 0/0 NaN when every input is zero, because max is then 0.
                // With max 1000, an input of 500 becomes 500/1000*320 = 160 pixels.
                val[i] = nums[i] == 0 ? 0 : (float)nums[i] / (float)max * (float)y_height;
            }

            // X, Y Balck Lines
            PointF Axis_Oringinal = new PointF(55f, 420f);
            PointF[] POL_Xaxis = new PointF[3] { 
                new PointF(axis_size + 15, Axis_Oringinal.Y), 
                new PointF(axis_size, Axis_Oringinal.Y - 8), 
                new PointF(axis_size, Axis_Oringinal.Y + 8) 
            };

            // This arrowhead sits at the top of the upward axis. It uses the origin's X value, 55,
            // as its y base, so its tip is at y = 40.
            PointF[] POL_Gain = new PointF[3] { 
                new PointF(Axis_Oringinal.X, Axis_Oringinal.X - 15), 
                new PointF(Axis_Oringinal.X - 8, Axis_Oringinal.X), 
                new PointF(Axis_Oringinal.X + 8, Axis_Oringinal.X) 
            };

            // This arrowhead sits at the bottom of the downward axis, at y = 760 to 775.
            PointF[] POL_Yaxis = new PointF[3] { 
                new PointF(Axis_Oringinal.X, axis_size + 15), 
                new PointF(Axis_Oringinal.X - 8, axis_size), 
                new PointF(Axis_Oringinal.X + 8, axis_size) 
            };

            // X axis
            g.DrawLine(Pens.Black, Axis_Oringinal.X - 3, Axis_Oringinal.Y, axis_size, Axis_Oringinal.Y);
            g.DrawPolygon(Pens.Black, POL_Xaxis);
            g.FillPolygon(Brushes.Black, POL_Xaxis);
            g.DrawString(Resources.Report.ItemType, f, Brushes.Black, new PointF(730, Axis_Oringinal.Y + 10));

            // Gain
            g.DrawLine(Pens.Black, Axis_Oringinal.X, Axis_Oringinal.Y, Axis_Oringinal.X, Axis_Oringinal.X);
            g.DrawPolygon(Pens.Black, POL_Gain);
            g.FillPolygon(Brushes.Black, POL_Gain);
            g.DrawString(Resources.Report.RevenueLvl, f, Brushes.Black, new PointF(0, 7f));

            // Y axis
            g.DrawLine(Pens.Black, Axis_Oringinal.X, Axis_Oringinal.Y, Axis_Oringinal.X, axis_size);
            g.DrawPolygon(Pens.Black, POL_Yaxis);
            g.FillPolygon(Brushes.Black, POL_Yaxis);

            int scale_part = 5;
            // The 320-pixel half-height splits into 5 steps of 64 pixels, so ticks fall at 64,
            // 128, ..., 320 above and below the origin.
            int scale_point = y_height / scale_part;

            g.DrawString(0.ToString("N0"), f, Brushes.Black, Axis_Oringinal.X - 40, Axis_Oringinal.Y - 6);

            for (int i = 0; i < scale_part; i++)
            {
                float locate = (i + 1) * scale_point;

                #region Y Axis Positive 
                    PointF positive_point = new PointF(Axis_Oringinal.X - 3, Axis_Oringinal.Y - locate);
                    PointF positive_point_1 = new PointF(Axis_Oringinal.X, Axis_Oringinal.Y - locate);
                    g.DrawLine(Pens.Black, positive_point, positive_point_1);

                    PointF positive_scale_point = new PointF(Axis_Oringinal.X - 49, Axis_Oringinal.Y - locate - 6);
                    // Each label is max*(i+1)/5. For example, max 1000 gives 200, 400, ..., 1000.
                    g.DrawString(((1d / scale_part) * (i + 1) * max).ToString("N0"), f, Brushes.Black, positive_scale_point);
                #endregion


                #region Y Axis Negitive
                    PointF negitive_point = new PointF(Axis_Oringinal.X - 3, Axis_Oringinal.Y + locate);
                    PointF negitive_point_1 = new PointF(Axis_Oringinal.X, Axis_Oringinal.Y + locate);
                    g.DrawLine(Pens.Black, negitive_point, negitive_point_1);

                    // This label is shifted 5 pixels further left than the positive one to leave
                    // room for the minus sign.
                    PointF negitive_scale_point = new PointF(Axis_Oringinal.X - 54, Axis_Oringinal.Y + locate - 6);
                    g.DrawString(((-1d / scale_part) * (i + 1) * max).ToString("N0"), f, Brushes.Black, negitive_scale_point);
                #endregion
            }

            #region Description
                // The legend boxes are 55 by 13.75 pixels at x = 640. Orange marks actual amounts
                // and yellow marks budgeted amounts, which matches the even and odd bar colours
                // below.
                g.FillRectangle(Brushes.Orange, axis_size - 120, 20, Axis_Oringinal.X, Axis_Oringinal.X / 4);
                g.DrawRectangle(Pens.Black, axis_size - 120, 20, Axis_Oringinal.X, Axis_Oringinal.X / 4);
                g.DrawString( " " + Resources.Report.ActualAmt, f, Brushes.Black, axis_size - 120 + Axis_Oringinal.X, 20);

                g.FillRectangle(Brushes.Yellow, axis_size - 120, 20 + Axis_Oringinal.X / 4, Axis_Oringinal.X, Axis_Oringinal.X / 4);
                g.DrawRectangle(Pens.Black, axis_size - 120, 20 + Axis_Oringinal.X / 4, Axis_Oringinal.X, Axis_Oringinal.X / 4);
                g.DrawString( " " + Resources.Report.BudgetedAmt , f, Brushes.Black, axis_size - 120 + Axis_Oringinal.X, 20 + Axis_Oringinal.X / 4);
            #endregion


            float width = Axis_Oringinal.X;
            float width_a = width;

            #region Rectangle
                // Bars are 55 pixels wide. An even index (actual) first skips one bar width, then
                // the odd index (budget) sits directly beside it. This gives x = 110 and 165 for
                // the first pair, and 275 and 330 for the second.
                for (int i = 0; i < val.Length; i++)
                {
                    // Only odd indices use num. For them, (i+1)/2 gives 1 to 4, which selects the
                    // pair's label.
                    int num = (i + 1) / 2;
                    Color c = Color.Orange;
                    if (i % 2 == 1)
                    {
                        c = Color.Yellow;
                    }
                    else
                    {
                        num = num + 1;
                        width_a = width_a + width;
                    }

                    // A positive bar rises from the axis with its top at 420 - val. A negative bar
                    // starts at the axis and extends |val| pixels downward.
                    float height = val[i] > 0 ? Axis_Oringinal.Y - val[i] : Axis_Oringinal.Y;
                    using (SolidBrush brush = new SolidBrush(c)) g.FillRectangle(brush, width_a, height, width, Math.Abs(val[i]));
                    g.DrawRectangle(Pens.Black, width_a, height, width, Math.Abs(val[i]));

                    if (i % 2 == 1)
                    {
                        Image image = null;
                        // The face compares the scaled values of budget (i) and actual (i-1). For
                        // revenue and net profit (i = 1 or 7), actual above budget is happy. For
                        // cost and expenses (i = 3 or 5), actual below budget is happy. Equal
                        // values show the normal face, and anything else shows the unhappy face.
                        if (val[i] == val[i - 1])
                        {
                            image = Image_normal;
                        }
                        else if ((i == 1 || i == 7) && val[i] < val[i - 1])
                        {
                            image = Image_happy;
                        }
                        else if ((i == 3 || i == 5) && val[i] > val[i - 1])
                        {
                            image = Image_happy;
                        }
                        else
                        {
                            image = Image_unhappy;
                        }

                        // The label starts at the left edge of the actual bar. The face is drawn
                        // at y = 50, about a third of a bar width left of the budget bar.
                        g.DrawString(lab_names[num - 1], f, Brushes.Black, new PointF(width_a - width, Axis_Oringinal.Y + 7));
                        g.DrawImage(image, width_a - width / 3, 50);
                    }

                    // Every index advances by one bar width, so each pair takes up three widths
                    // including the gap.
                    width_a = width_a + width;
                }
            #endregion

            // The bitmap must be saved before the graphics objects are disposed on the lines after
            // it.
            MyBitmap.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
            f.Dispose();
            g.Dispose();
            MyBitmap.Dispose();
        }
    }
}
