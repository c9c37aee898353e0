/*
 * Renders a bar chart as a GIF and writes it straight into the HTTP response, comparing a pair of
 * values for each titled item. Page_Load reads pipe-separated titles and numbers from the query
 * and sizes the bitmap from the title count. It scales every number against the largest absolute
 * value so each bar fits within 320 pixels above or below a horizontal axis. It then draws the
 * axes, tick labels, a two-colour legend, paired orange and yellow bars and a face icon for each
 * pair. The showtype value picks the vertical axis caption and decides which direction of
 * difference earns the happy icon.
 */
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using Zero.Core.Services;
using System.Drawing;
using Zero.WebHelper;



namespace QuadaVan.Report
{
    public class ChartDetail : BasePage
    {
        protected System.Web.UI.HtmlControls.HtmlForm form1;
        
        protected void Page_Load(object sender, EventArgs e)
        {


            // Defaults to "r"; only "e" is handled differently: it switches the axis caption to
            // expenses and reverses the face rule.
            string sType = RequestHelper.GetString("showtype", "r");

            string stitle = RequestHelper.GetString("title", "");

            // Splitting an empty title still yields a one-element array, so arrtitle.Length is
            // never zero in the sizing code below.
            string[] arrtitle = stitle.Split('|');

            bool bcaclculate = true;

            // When either query value is missing, the bars are skipped, but the axes, tick labels
            // and legend are still drawn.
            if (string.IsNullOrEmpty(RequestHelper.GetString("numbers", "")) || string.IsNullOrEmpty(RequestHelper.GetString("title", "")))
                bcaclculate = false;

            // 获取图片宽度
            int width = 800;
            // Width example: 12 titles give 250 + 75 * 12 = 1150 pixels, 5 to 10 titles give 1000,
            // and 4 or fewer keep 800.
            if (arrtitle.Length > 4 && arrtitle.Length < 11)
            {
                width = 1000;
            }
            else if (arrtitle.Length > 10)
            {
                int lang = 75 * arrtitle.Length;
                width = 250 + lang;
            }


            using (Bitmap map = new Bitmap(width, 800))
            using (Graphics gra = Graphics.FromImage(map))
            using (Font fontx = new Font("Arial", 9))
            using (Font fonty = new Font("Arial", 7))
            {
                gra.Clear(Color.White);
                // xStar is where the horizontal axis ends, 40 pixels from the right edge. yStar is
                // the pixel height that the largest absolute value maps to.
                float xStar = map.Width - 40;
                int yStar = 320;
                // More than four items get narrower 25-pixel bars. The offset sets how far left of
                // the yellow bar the face icon starts.
                float metroWidth = arrtitle.Length > 4 ? 25 : 50;
                float metroOffset = arrtitle.Length > 4 ? (metroWidth / 2) : (metroWidth / 3);

                // 获取图片
                using (System.Drawing.Image happy = System.Drawing.Image.FromFile(Context.Server.MapPath("../images/happy.png")))
                using (System.Drawing.Image normal = System.Drawing.Image.FromFile(Context.Server.MapPath("../images/normal.png")))
                using (System.Drawing.Image unhappy = System.Drawing.Image.FromFile(Context.Server.MapPath("../images/unhappy.png")))
                {

                    string[] arrNumbers = RequestHelper.GetString("numbers", "").Split('|');

                    if (!bcaclculate)
                    {
                        arrNumbers = new string[] { };
                    }

                    int[] arrNum = new int[arrNumbers.Length];
                    for (int i = 0; i < arrNumbers.Length; i++)
                    {
                        // int.Parse throws on any entry that is not an integer, so no image is
                        // written for such a request.
                        arrNum[i] = int.Parse(arrNumbers[i]);
                    }

                    int maxNum = 0;

                    if(!bcaclculate)
                    {
                        // With no data, maxNum is 320, which makes the tick labels match their
                        // pixel offsets from the axis.
                        maxNum = 320;
                    }
                    else
                    {
                        // maxNum is the largest absolute value, so both positive and negative bars
                        // stay within 320 pixels of the axis.
                        foreach(int q in arrNum)
                        {
                            if(Math.Abs(q)>maxNum)
                            {
                                maxNum = Math.Abs(q);
                            }
                        }
                    }

                    // There are two slots per title: even indexes hold actual values and odd
                    // indexes hold budgeted ones. Slots with no matching number stay at 0.
                    float[] pointY = new float[arrtitle.Length * 2];
                    for (int i = 0; i < arrNum.Length; i++)
                    {
                        // Example: numbers "50|-100" give maxNum 100 and heights 160 and -320. The
                        // zero check avoids dividing by zero when every number is 0.
                        pointY[i] = maxNum == 0 ? 0f : (float)arrNum[i] / (float)maxNum * yStar;
                    }

                    // The origin is (55,420). Its X value 55 is also used as the y coordinate
                    // where the upward axis ends, and as the width of the legend boxes.
                    PointF startPointX = new PointF(55, 420);
                    // 绘制 X轴 Y轴
                    PointF[] ptX = {
                                            new PointF(xStar + 15 , startPointX.Y),
                                            new PointF(xStar , startPointX.Y - 8),
                                            new PointF(xStar , startPointX.Y + 8),

                                        };
                    PointF[] ptX1 = {
                                             new PointF(startPointX.X , startPointX.X - 15),
                                             new PointF(startPointX.X - 8 , startPointX.X),
                                             new PointF(startPointX.X + 8 , startPointX.X),
                                         };
                    PointF[] ptY = {
                                           new PointF(startPointX.X , xStar + 15),
                                           new PointF(startPointX.X - 8 , xStar),
                                           new PointF(startPointX.X + 8 , xStar),
                                       };
                    // Horizontal axis, with an arrowhead whose tip sits at xStar + 15.
                    gra.DrawLine(Pens.Black, startPointX.X - 3, startPointX.Y, xStar, startPointX.Y);
                    gra.DrawPolygon(Pens.Black, ptX);
                    gra.FillPolygon(Brushes.Black, ptX);
                    gra.DrawString(Resources.Report.ItemType, fontx, Brushes.Black, new PointF(xStar - 30, startPointX.Y + 10));

                    string revert_expe = Resources.Report.RevenueLvl;
                    if (sType == "e")
                    {
                        revert_expe = Resources.Report.ExpensesLvl;
                    }

                    // The upward axis ends at y = 55, and the ptX1 arrowhead tips at y = 40. The
                    // caption goes at the top-left corner.
                    gra.DrawLine(Pens.Black, startPointX.X, startPointX.Y, startPointX.X, startPointX.X);
                    gra.DrawPolygon(Pens.Black, ptX1);
                    gra.FillPolygon(Brushes.Black, ptX1);
                    gra.DrawString(revert_expe, fontx, Brushes.Black, new PointF(0, 7));

                    // A second vertical line continues the axis downward to y = xStar for negative
                    // values, capped by the ptY arrowhead.
                    gra.DrawLine(Pens.Black, startPointX.X, startPointX.Y, startPointX.X, xStar);
                    gra.DrawPolygon(Pens.Black, ptY);
                    gra.FillPolygon(Brushes.Black, ptY);

                    // 绘制刻度
                    int xNum = 5;
                    // yW = 320 / 5 = 64 pixels per tick. Example: with maxNum 100, the labels read
                    // 20, 40, 60, 80, 100 above the axis and -20 to -100 below it.
                    int yW = yStar / xNum;
                    gra.DrawString((0).ToString("N0"), fontx, Brushes.Black, startPointX.X - 40, startPointX.Y - 6);
                    for (int i = 0; i < xNum; i++)
                    {
                        float cy = (i + 1) * yW;
                        PointF startY = new PointF(startPointX.X - 3, startPointX.Y - cy);
                        PointF endY = new PointF(startPointX.X, startPointX.Y - cy);
                        gra.DrawLine(Pens.Black, startY, endY);

                        PointF tStar = new PointF(startPointX.X - 49, startPointX.Y - cy - 6);
                        gra.DrawString((1d / xNum * (i + 1) * maxNum).ToString("N0"), fontx, Brushes.Black, tStar);

                        PointF startYb = new PointF(startPointX.X - 3, startPointX.Y + cy);
                        PointF endYb = new PointF(startPointX.X, startPointX.Y + cy);
                        gra.DrawLine(Pens.Black, startYb, endYb);
                        PointF tStarb = new PointF(startPointX.X - 54, startPointX.Y + cy - 6);
                        gra.DrawString((-1d / xNum * (i + 1) * maxNum).ToString("N0"), fontx, Brushes.Black, tStarb);

                    }

                    // 绘制图示
                    gra.FillRectangle(Brushes.Orange, xStar - 120, 20, startPointX.X, startPointX.X / 4);
                    // Each legend box is 55 by 13.75 pixels: orange for actual on top, yellow for
                    // budgeted below, each with its caption to the right.
                    gra.DrawRectangle(Pens.Black, xStar - 120, 20, startPointX.X, startPointX.X / 4);
                    gra.DrawString(" " + Resources.Report.ActualAmt, fontx, Brushes.Black, xStar - 120 + startPointX.X, 20);

                    gra.FillRectangle(Brushes.Yellow, xStar - 120, 20 + (startPointX.X / 4), startPointX.X, startPointX.X / 4);
                    gra.DrawRectangle(Pens.Black, xStar - 120, 20 + (startPointX.X / 4), startPointX.X, startPointX.X / 4);
                    gra.DrawString(" " + Resources.Report.BudgetedAmt, fontx, Brushes.Black, xStar - 120 + startPointX.X, 20 + (startPointX.X / 4));

                    // 绘制条线
                    float ltStar = startPointX.X;

                    if (bcaclculate)
                    {
                        for (int i = 0; i < pointY.Length; i++)
                        {
                            // sType1 turns a slot index into a 1-based title number: i = 0 and i =
                            // 1 both give 1, and i = 2 and i = 3 both give 2.
                            int sType1 = (i + 1) / 2;
                            Color scolor = Color.Orange;
                            if (i % 2 == 1)
                            {
                                scolor = Color.Yellow;
                            }
                            else
                            {
                                // An even slot starts a new pair, so the x position first advances
                                // one bar width to leave a gap. With 50-pixel bars, pair one sits
                                // at 105 and 155 and pair two at 255 and 305.
                                sType1 += 1;
                                ltStar += metroWidth;
                            }
                            // Positive bars rise from the axis, with their top at 420 minus the
                            // height. Negative bars hang down from the axis line at 420.
                            float pharY = (pointY[i] > 0) ? (startPointX.Y - pointY[i]) : startPointX.Y;
                            using (SolidBrush barBrush = new SolidBrush(scolor)) gra.FillRectangle(barBrush, ltStar, pharY, metroWidth, Math.Abs(pointY[i]));
                            gra.DrawRectangle(Pens.Black, ltStar, pharY, metroWidth, Math.Abs(pointY[i]));

                            //绘制文字及图片
                            if (i % 2 == 1)
                            {
                                System.Drawing.Image imgPic = null;
                                // Compares the budgeted bar with the actual bar before it, using
                                // the scaled heights. For revenue, a budget below actual is happy.
                                // For expenses, a budget above actual is happy. Any other showtype
                                // gets unhappy unless the two are equal.
                                if (pointY[i] == pointY[i - 1])
                                {
                                    imgPic = normal;
                                }
                                else if (sType == "r" && pointY[i] < pointY[i - 1])
                                {
                                    imgPic = happy;
                                }
                                else if (sType == "e" && pointY[i] > pointY[i - 1])
                                {
                                    imgPic = happy;
                                }
                                else
                                {
                                    imgPic = unhappy;
                                }

                                // "%#" turns back into a literal pipe, because "|" separates the
                                // titles. The label is cut to 10 characters and drawn under the
                                // pair's orange bar.
                                string keyStr = arrtitle[sType1 - 1].Replace("%#","|");
                                if (keyStr.Length > 10)
                                {
                                    keyStr = keyStr.Substring(0, 10);
                                }
                                gra.DrawString(keyStr, fontx, Brushes.Black, new PointF(ltStar - metroWidth, startPointX.Y + 7));

                                // The icon is drawn at a fixed y of 50, starting metroOffset
                                // pixels left of the yellow bar.
                                gra.DrawImage(imgPic, ltStar - metroOffset, 50);
                            }
                            ltStar += metroWidth;
                        }
                    }

                    // The GIF goes to the response stream while still inside the using blocks,
                    // before the bitmap, graphics, fonts and images are disposed.
                    map.Save(Response.OutputStream, System.Drawing.Imaging.ImageFormat.Gif);
                }
            }
        }
    }
}
