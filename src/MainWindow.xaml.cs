/*
 * Animates a row of particles carrying a sinusoidal wave on a canvas, in one of three modes:
 * vertical displacement, horizontal displacement drawn as vertical bars, or circular motion
 * combining both. Combo-box handlers write the wave parameters into shared fields, a
 * DispatcherTimer advances the time t, and each change ends in Draw, which rebuilds all geometry
 * for the current mode. In every mode the particle resting at the local origin goes into path1,
 * the others into path2, and short tick marks at y 10 to 30 into path3. path0 is shown only in the
 * circular mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

using System.Windows.Threading;


namespace WaveDemo
{
    /// <summary>
    /// MainWindow.xaml の相互作用ロジック
    /// </summary>
    public partial class MainWindow : Window
    {
        const float PI2 = (float)(2 * Math.PI);
        /// <summary>
        /// Drawing mode 1, 2 or 3, taken from cmb1's index plus one; Draw does nothing for any
        /// other value.
        /// </summary>
        int type;

        /// <summary>
        /// 進行波の方向
        /// </summary>
        int d;

        /// <summary>
        /// Amplitude factor from cmb3 (2 minus the index); each Draw method scales it by its own
        /// pixel factor of 40, 20 or 25.
        /// </summary>
        double ampl;

        /// <summary>
        /// 波数
        /// </summary>
        double k;

        /// <summary>
        /// 振動数
        /// </summary>
        double f;

        /// <summary>
        /// ローカル原点
        /// </summary>
        double x0, y0;

        /// <summary>
        /// 時間 
        /// </summary>
        double t;

        /// <summary>
        /// With the 200 ms interval and f = 3, each tick advances the phase by 0.15 rad, so one
        /// cycle takes about 42 ticks, or 8.4 s.
        /// </summary>
        double dt;

        double r0 = 5;
        DispatcherTimer timerAnim = new DispatcherTimer();

        public MainWindow()
        {
            InitializeComponent();

            timerAnim = new DispatcherTimer(DispatcherPriority.Normal);
            timerAnim.Interval = new TimeSpan(0, 0, 0, 0, 200);
            timerAnim.Tick += new EventHandler(timerAnim_Tick);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Uses the declared Width and Height rather than the rendered size; every particle
            // loop and tick range spans 0 to 2*x0.
            x0 = canvas1.Width / 2;
            y0 = canvas1.Height / 2;
            // These values are the same ones each combo handler computes for index 0.
            type = 1;
            d = 1;
            ampl = 2;
            k = 1;
            f = 3;
            t = 0;
            dt = 0.05;

            Draw();
        }

        /// <summary>
        /// Called only when the mode changes, so other parameter changes keep the current t and
        /// timer state. The buttonAnim check skips drawing while named elements are still null, as
        /// when SelectionChanged fires during InitializeComponent.
        /// </summary>
        private void Set_Initial()
        {
            t = 0;
            timerAnim.Stop();
            if (buttonAnim != null)
            {
                buttonAnim.Content = "実行";
                Draw();
            }
        }

        private void cmb1_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            type = cmb1.SelectedIndex+1;
            Set_Initial();
        }

        private void cmb2_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 gives d = 1 and index 1 gives d = -1, which sets the sign of the f*t term in
            // every phase.
            d = 1 - 2*cmb2.SelectedIndex;
            if (buttonAnim != null) Draw();
        }

        private void cmb3_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ampl = 2 - cmb3.SelectedIndex;
            if (buttonAnim != null) Draw();
        }

        private void cmb4_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            k = cmb4.SelectedIndex+1;
            if (buttonAnim != null) Draw();
        }

        private void cmb5_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Index 0 gives f = 3 and index 1 gives f = 1.
            f = 3 - 2*cmb5.SelectedIndex;
            if (buttonAnim != null) Draw();
        }

        private void buttonAnim_Click(object sender, RoutedEventArgs e)
        {
            // The button caption doubles as the running state; Set_Initial resets it to 実行 when it
            // stops the timer.
            if ((string)buttonAnim.Content=="実行")
            {
                buttonAnim.Content = "停止";
                timerAnim.Start();
            }
            else
            {
                buttonAnim.Content = "実行";
                timerAnim.Stop();
            }
        }

        private void timerAnim_Tick(object sender, EventArgs e)
        {
            t += dt;

            // Subtracting one period 2π/f leaves the phase f*t unchanged modulo 2π and keeps t
            // bounded. For example, with f = 3 the period is 2.094, so t = 2.10 becomes about
            // 0.006.
            if (f * t > PI2) t -= PI2/f;  

            Draw();
        }

        private void Draw()
        {
            switch (type)
            {
                case 1: Draw1(); break;
                case 2: Draw2(); break;
                case 3: Draw3(); break;
            }
        }

        private void Draw1()
        {
            // kd converts pixels to radians, so one wavelength spans 200π/k, about 628/k pixels.
            int A = (int)(40 * ampl);
            double kd = 0.01f * k;

            double xx, yy;

            GeometryGroup gg_p1_0 = new GeometryGroup();
            GeometryGroup gg_p1_1 = new GeometryGroup();
            GeometryGroup gg_p2_0 = new GeometryGroup();

            path0.Visibility = Visibility.Hidden;

            LineGeometry lineg_p1_0 = new LineGeometry();
            lineg_p1_0.StartPoint = new Point(x0, y0 - A);
            lineg_p1_0.EndPoint = new Point(x0, y0 + A);
            gg_p1_0.Children.Add(lineg_p1_0);

            List<EllipseGeometry> eg = new List<EllipseGeometry>();

            // Starting at x0 mod 20 puts one particle exactly on x0 (x0 = 300 gives 0, 20, …,
            // 300); the equality test below relies on that to single it out.
            int x = ((int)x0)%20;
            for (int xd = x; xd <= 2*x0; xd += 20)
            {
                xx = kd * xd - d * f * t;
                yy = A * Math.Sin(xx);

                eg.Add(new EllipseGeometry()); 
                eg.Last().RadiusX = r0;
                eg.Last().RadiusY = r0;
                // Screen y grows downward, so a positive displacement is drawn above y0.
                eg.Last().Center = new Point(xd, y0 - yy);

                if (xd == x0) gg_p1_0.Children.Add(eg.Last()); 
                else gg_p1_1.Children.Add(eg.Last());
            }
            path1.Data = gg_p1_0;
            path2.Data = gg_p1_1;

            List<LineGeometry> lineg_all = new List<LineGeometry>();

            // Crest markers sit where the phase equals π/2 + 2πn, i.e. x = ((2n + 0.5)π +
            // d·f·t)/kd. Requiring 0 ≤ x ≤ 2*x0 and solving for n gives these bounds. The loop
            // variable xd holds n, and x is reused for the pixel position.
            int first_x = (int)Math.Ceiling(-d * f * t / PI2 - 0.25);
            int last_x = (int)Math.Floor((2 * x0 * kd - d * f * t) / PI2 - 0.25);
            for (int xd = first_x; xd <= last_x; xd++)
            {
                x = (int)(((2 * xd + 0.5) * Math.PI + d * f * t) / kd);
                lineg_all.Add(new LineGeometry());
                lineg_all.Last().StartPoint = new Point(x, 10);
                lineg_all.Last().EndPoint = new Point(x, 30);
                gg_p2_0.Children.Add(lineg_all.Last());
            }
            path3.Data = gg_p2_0;
        }

        private void Draw2()
        {
            int A = (int)(20 * ampl);
            double kd = 0.01f * k;

            double xx, yy;

            GeometryGroup gg_p1_0 = new GeometryGroup();
            GeometryGroup gg_p1_1 = new GeometryGroup();
            GeometryGroup gg_p2_0 = new GeometryGroup();

            path0.Visibility = Visibility.Hidden;

            LineGeometry lineg_p1_0 = new LineGeometry();
            // The bar near the bottom spans the tracked particle's range of horizontal travel, x0
            // ± A.
            lineg_p1_0.StartPoint = new Point(x0 - A, 2*y0 - 30);
            lineg_p1_0.EndPoint = new Point(x0 + A, 2*y0 - 30);
            gg_p1_0.Children.Add(lineg_p1_0);

            List<EllipseGeometry> eg_all = new List<EllipseGeometry>();
            List<LineGeometry> lineg_all = new List<LineGeometry>();

            // Particles are laid out from -A to 2*x0 + A so that displaced ones can enter the view
            // from either edge. The start keeps x0 - x a multiple of 20: with x0 = 300 and A = 40,
            // x = -40.
            int x = ((int)x0 + A) % 20 - A;

            for (int xd = x; xd <= 2 * x0 + A; xd += 20)
            {
                xx = kd * xd - d * f * t;
                yy = A * Math.Sin(xx);

                eg_all.Add(new EllipseGeometry()); 
                eg_all.Last().RadiusX = r0;
                eg_all.Last().RadiusY = r0;
                // The displacement is applied along x, so each particle and its bar move
                // horizontally about their rest position.
                eg_all.Last().Center = new Point(xd + yy, y0);

                lineg_all.Add(new LineGeometry()); 
                lineg_all.Last().StartPoint = new Point(xd + yy, 50);
                lineg_all.Last().EndPoint = new Point(xd + yy, 2 * y0 - 50);

                if (xd == x0)
                {
                    gg_p1_0.Children.Add(eg_all.Last());
                    gg_p1_0.Children.Add(lineg_all.Last());
                }
                else
                {
                    gg_p1_1.Children.Add(eg_all.Last());
                    gg_p1_1.Children.Add(lineg_all.Last());
                }
            }
            path1.Data = gg_p1_0;

            // The GeometryGroup default, EvenOdd, would hollow out the areas where neighbouring
            // dots and bars overlap; Nonzero fills them.
            gg_p1_1.FillRule = FillRule.Nonzero;
            path2.Data = gg_p1_1;

            List<LineGeometry> lineg_all_p3 = new List<LineGeometry>();

            // Markers sit at phase (2n + 1)π. The drawn position's rate of change with rest
            // position is 1 + A·kd·cos(phase), which is smallest there, so these are the points
            // where particles crowd closest. Requiring x_p ≥ -A and x_p ≤ 2*x0 + A gives these
            // bounds on n.
            int first_x = (int)Math.Ceiling((-A * kd - d * f * t) / PI2 - 0.5);
            int last_x = (int)Math.Floor(((2 * x0 + A) * kd - d * f * t) / PI2 - 0.5);
            float x_p;
            for (int xd = first_x; xd <= last_x; xd++)
            {
                x_p = (float)(((2 * xd + 1) * Math.PI + d * f * t) / kd);
                xx = kd * x_p - d * f * t;
                // At these phases sin is near zero, so the displacement only corrects for float
                // rounding.
                yy = A * Math.Sin(xx);
                lineg_all_p3.Add(new LineGeometry());
                lineg_all_p3.Last().StartPoint = new Point(x_p + yy, 10);
                lineg_all_p3.Last().EndPoint = new Point(x_p + yy, 30);
                gg_p2_0.Children.Add(lineg_all_p3.Last());
            }
            path3.Data = gg_p2_0;

        }
        private void Draw3()
        {
            int A = (int)(25 * ampl);
            double kd = 0.01f * k;

            double xx, yy;

            GeometryGroup gg_p1_0 = new GeometryGroup();  //p1
            GeometryGroup gg_p1_1 = new GeometryGroup();
            GeometryGroup gg_p2_0 = new GeometryGroup();

            // The circle shows the orbit of radius A that the particle at the origin follows.
            path0.Visibility = Visibility.Visible;
            EllipseGeometry ell_p11_0 = new EllipseGeometry();
            ell_p11_0.RadiusX = A;
            ell_p11_0.RadiusY = A;
            ell_p11_0.Center = new Point(x0, y0);
            path0.Data = ell_p11_0;

            List<EllipseGeometry> eg_all = new List<EllipseGeometry>();

            int x = (((int)x0 + A) % 20) - A;

            for (int xd = x; xd <= 2 * x0 + A; xd += 20)
            {
                xx = kd * xd - d * f * t;
                // Cos drives the horizontal offset and sin the vertical one, so each particle
                // turns on a circle of radius A about its rest point.
                yy = A * Math.Cos(xx);
                double yyy = A * Math.Sin(xx);

                eg_all.Add(new EllipseGeometry());
                eg_all.Last().RadiusX = r0;
                eg_all.Last().RadiusY = r0;
                eg_all.Last().Center = new Point(xd + yy, y0 - yyy);

                if (xd == x0)
                {
                    gg_p1_0.Children.Add(eg_all.Last());
                }
                else
                {
                    gg_p1_1.Children.Add(eg_all.Last());
                }
            }
            path1.Data = gg_p1_0;

            gg_p1_1.FillRule = FillRule.Nonzero;
            path2.Data = gg_p1_1;

            List<LineGeometry> lineg_all = new List<LineGeometry>();

            // At phase π/2 the horizontal offset cos is zero and the particle is at its highest
            // point, so the crest markers use the same positions and bounds as Draw1.
            int first_x = (int)Math.Ceiling((-d * f * t) / PI2 - 0.25);
            int last_x = (int)Math.Floor((2 * x0 * kd - d * f * t) / PI2 - 0.25);
            for (int xd = first_x; xd <= last_x; xd++)
            {
                x = (int)(((2 * xd + 0.5) * Math.PI + d * f * t) / kd);
                lineg_all.Add(new LineGeometry());
                lineg_all.Last().StartPoint = new Point(x, 10);
                lineg_all.Last().EndPoint = new Point(x, 30);
                gg_p2_0.Children.Add(lineg_all.Last());
            }
            path3.Data = gg_p2_0;
        }
    }
}
