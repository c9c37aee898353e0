/*
 * Renders a pipe-separated list of titles and numbers from the query string as a bar chart of
 * actual and budgeted amounts per item, and writes it to the response as a GIF. Each title takes
 * two consecutive numbers, actual then budgeted, drawn as an orange bar and a yellow bar. A face
 * image above each pair shows how budget compares with actual. When the request is invalid, only
 * empty axes scaled to 320 are drawn.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Drawing;
using Zero.DatabaseProvider;

namespace QuadaVan.Report
{
    public partial class ChartDetail_E : Zero.WebHelper.BasePage
    {
        protected void Page_Load(object sender, EventArgs e)
        {
            // "C" and "E" switch the Y-axis caption and the face rules; any other value keeps the
            // revenue caption.
            string showtype = Zero.WebHelper.RequestHelper.GetString("showtype", "r");

            string[] titles = Zero.WebHelper.RequestHelper.GetString("title", "").Split('|');
            bool isValidRequest = true;
            // An empty numbers or title parameter blocks bar drawing and later forces an empty
            // numbers array.
            if (string.IsNullOrEmpty(Zero.WebHelper.RequestHelper.GetString("numbers", "")) || string.IsNullOrEmpty(Zero.WebHelper.RequestHelper.GetString("title", "")))
            {
                isValidRequest = false;
            }
            int totalWidth = 800;
            // Width grows with the item count: up to 4 titles gives 800, 5 to 10 gives 1000, and
            // beyond 10 each title adds 75 to a 250 base, e.g. 20 titles gives 250 + 1500 = 1750.
            if (titles.Length > 4  && titles.Length < 11 )
            {
                totalWidth = 1000;
            }
            else if (titles.Length > 10)
            {
                int w = 75 * titles.Length;
                totalWidth = 250 + w;
            }
            // Widths above 65535 need more than 870 titles; such requests fall back to 800 and
            // draw no bars.
            if (totalWidth > ushort.MaxValue)
            {
                isValidRequest = false;
                totalWidth = 800;
            }

            Bitmap bmp = new Bitmap(totalWidth, 800);
            Graphics g = Graphics.FromImage(bmp);
            g.Clear(Color.White);

            Font fontTitle = new Font("Arial", 9);
            Font fontSmall = new Font("Arial", 7);
            float axis_end = bmp.Width - 40;
            int axis_length = 320;
            // With more than 4 titles, bars narrow to 25 and the face offset becomes half a bar,
            // else 50 wide with a third-bar offset.
            float baseWidth = titles.Length > 4 ? 25 : 50;
            float extW = titles.Length > 4 ? baseWidth / 2 : baseWidth / 3;

            System.Drawing.Image imgHappy = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("../images/happy.png"));
            System.Drawing.Image imgNormal = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("../images/normal.png"));
            System.Drawing.Image imgUnhappy = System.Drawing.Image.FromFile(HttpContext.Current.Server.MapPath("../images/unhappy.png"));

            string[] strNumbers = Zero.WebHelper.RequestHelper.GetString("numbers", "").Split('|');
            if(!isValidRequest)
            {
                strNumbers = new string[0];
            }
            int[] numbers = new int[strNumbers.Length];
            for (int i = 0; i < strNumbers.Length; i++)
            {
                // Every entry must be integer text for int.Parse.
                numbers[i] = int.Parse(strNumbers[i]);
            }
            // The scale is the largest absolute value, so the tallest bar, positive or negative,
            // spans the full 320-pixel half axis.
            int bunler = 0;
            if (!isValidRequest)
            {
                bunler = 320;
            }
            else
            {
                foreach (int num in numbers)
                {
                    if (System.Math.Abs(num) > bunler)
                    {
                        bunler = Math.Abs(num);
                    }
                }
            }
            // Two slots per title hold actual and budget heights in pixels, e.g. numbers 50|100
            // give bunler 100 and heights 160 and 320.
            float[] position = new float[titles.Length * 2];
            for (int i = 0; i < numbers.Length; i++)
            {
                position[i] = (float)numbers[i] / (float)bunler * axis_length;
            }

            // 画坐标
            PointF GraphtOrigin = new PointF(55, 420);

            PointF[] xArrow = new PointF[] {
                new PointF( axis_end  + 15 , GraphtOrigin.Y ),
                new PointF( axis_end, GraphtOrigin.Y - 8),
                new PointF( axis_end, GraphtOrigin.Y + 8)
            };
            // Uses the origin's X value (55) as a Y coordinate, so the upward axis and its arrow
            // end near the top at y 55.
            PointF[] yArrow_1 = new PointF[]
            {
                new PointF(GraphtOrigin.X, GraphtOrigin.X - 15),
                new PointF(GraphtOrigin.X - 8, GraphtOrigin.X),
                new PointF(GraphtOrigin.X + 8, GraphtOrigin.X)
            };
            // The downward axis reuses axis_end as its Y end, so its length follows the image
            // width.
            PointF[] yArrow_2 = new PointF[]
            {
                new PointF(GraphtOrigin.X, axis_end  + 15),
                new PointF(GraphtOrigin.X - 8, axis_end),
                new PointF(GraphtOrigin.X + 8, axis_end)
            };

            //X轴箭头
            g.DrawLine(Pens.Black, GraphtOrigin.X - 3, GraphtOrigin.Y, axis_end, GraphtOrigin.Y);
            g.DrawPolygon(Pens.Black, xArrow);
            g.FillPolygon(new SolidBrush(Color.Black), xArrow);
            g.DrawString(Resources.Report.ItemType, fontTitle, Brushes.Black, new PointF(axis_end - 30, GraphtOrigin.Y + 10));

            //Y轴箭头
            string yText = Resources.Report.RevenueLvl;
            if (showtype == "C") yText = Resources.Report.CostLvl;
            else if (showtype == "E") yText = Resources.Report.ExpensesLvl;

            g.DrawLine(Pens.Black, GraphtOrigin.X, GraphtOrigin.Y, GraphtOrigin.X, GraphtOrigin.X);
            g.DrawPolygon(Pens.Black, yArrow_1);
            g.FillPolygon(new SolidBrush(Color.Black), yArrow_1);
            g.DrawString(yText, fontTitle, Brushes.Black, new PointF(0, 7));

            g.DrawLine(Pens.Black, GraphtOrigin.X, GraphtOrigin.Y, GraphtOrigin.X, axis_end);
            g.DrawPolygon(Pens.Black, yArrow_2);
            g.FillPolygon(new SolidBrush(Color.Black), yArrow_2);

            int con = 5;
            // Five ticks per half axis, 64 pixels apart, labelled as fractions of the scale, e.g.
            // bunler 100 gives 20, 40, 60, 80, 100 above and the negatives below.
            int axis_width_y_piece = axis_length / con;
            g.DrawString(0.ToString("N0"), fontTitle, Brushes.Black, GraphtOrigin.X - 40, GraphtOrigin.Y - 6);
            for (int i = 0; i < con; i++)
            {
                var cur = (i + 1) * axis_width_y_piece;

                PointF p1 = new PointF(GraphtOrigin.X - 3, GraphtOrigin.Y - cur);
                PointF p2 = new PointF(GraphtOrigin.X, GraphtOrigin.Y - cur);
                g.DrawLine(Pens.Black, p1, p2);
                PointF num1 = new PointF(GraphtOrigin.X - 49, GraphtOrigin.Y - cur - 6);

                g.DrawString((1.0 / (double)con * (i + 1) * (double)bunler).ToString("N0"), fontTitle, Brushes.Black, num1);

                PointF p3 = new PointF(GraphtOrigin.X - 3, GraphtOrigin.Y + cur);
                PointF p4 = new PointF(GraphtOrigin.X, GraphtOrigin.Y + cur);
                g.DrawLine(Pens.Black, p3, p4);
                PointF num2 = new PointF(GraphtOrigin.X - 54, GraphtOrigin.Y + cur - 6);
                g.DrawString((-1.0 / (double)con * (i + 1) * (double)bunler).ToString("N0"), fontTitle, Brushes.Black, num2);
            }

            // Legend swatches are 55 by 13.75, orange for actual above yellow for budget, matching
            // the bar colors below.
            g.FillRectangle(new SolidBrush(Color.Orange), axis_end - 120, 20, GraphtOrigin.X, (GraphtOrigin.X / 4));
            g.DrawRectangle(Pens.Black, axis_end - 120, 20, GraphtOrigin.X, (GraphtOrigin.X / 4));
            g.DrawString(" " + Resources.Report.ActualAmt, fontTitle, Brushes.Black, axis_end - 120 + GraphtOrigin.X, 20);

            g.FillRectangle(new SolidBrush(Color.Yellow), axis_end - 120, 20 + (GraphtOrigin.X / 4), GraphtOrigin.X, (GraphtOrigin.X / 4));
            g.DrawRectangle(Pens.Black, axis_end - 120, 20 + (GraphtOrigin.X / 4), GraphtOrigin.X, (GraphtOrigin.X / 4));
            g.DrawString(" " + Resources.Report.BudgetedAmt, fontTitle, Brushes.Black, axis_end - 120 + GraphtOrigin.X, 20 + (GraphtOrigin.X / 4));

            float offset = GraphtOrigin.X;
            if (isValidRequest)
            {
                // Even indices are actual bars and get an extra bar-width gap before them; odd
                // indices are budget bars drawn right after. With 50-wide bars: actual at 105,
                // budget at 155, next actual at 255.
                for (int i = 0; i < position.Length; i++)
                {
                    // On odd indices this yields the pair number, e.g. i = 3 gives 2, so
                    // titles[colorIndex - 1] is that pair's title.
                    int colorIndex = (i + 1) / 2;
                    Color curColor = Color.Orange;
                    if (i % 2 == 1)
                    {
                        curColor = Color.Yellow;
                    }
                    else
                    {
                        colorIndex++;
                        offset += baseWidth;
                    }
                    // Positive values grow up from the X axis, negative ones hang down from it
                    // with their absolute height.
                    float offsetHeight = position[i] > 0 ? GraphtOrigin.Y - position[i] : GraphtOrigin.Y;
                    g.FillRectangle(new SolidBrush(curColor), offset, offsetHeight, baseWidth, Math.Abs(position[i]));
                    g.DrawRectangle(Pens.Black, offset, offsetHeight, baseWidth, Math.Abs(position[i]));

                    if (i % 2 == 1)
                    {
                        System.Drawing.Image imgCur = null;
                        // Equal heights give a neutral face; for "I" a budget below actual is
                        // happy, for "C"/"E" a budget above actual is happy; everything else is
                        // unhappy.
                        if (position[i] == position[i - 1])
                        {
                            imgCur = imgNormal;
                        }
                        else if (showtype == "I" && position[i] < position[i - 1])
                        {
                            imgCur = imgHappy;
                        }
                        else if ((showtype == "C" || showtype == "E") && position[i] > position[i - 1])
                        {
                            imgCur = imgHappy;
                        }
                        else
                        {
                            imgCur = imgUnhappy;
                        }
                        // "%#" stands in for a literal pipe, since the pipe separates titles;
                        // labels are cut to 10 characters.
                        string label = titles[colorIndex - 1].Replace("%#", "|");
                        if (label.Length > 10)
                        {
                            label = label.Substring(0, 10);
                        }
                        // offset still points at the budget bar here, so subtracting one bar width
                        // aligns the label with the actual bar.
                        g.DrawString(label, fontTitle, Brushes.Black, new PointF(offset - baseWidth, GraphtOrigin.Y + 7));
                        g.DrawImage(imgCur, offset - extW, 50);
                    }
                    offset += baseWidth;
                }
            }

            bmp.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
        }
    }
}
