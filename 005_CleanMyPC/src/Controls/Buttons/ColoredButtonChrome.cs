/*
 * Draws a WPF button background as a Decorator around one child. The ButtonColor property picks
 * one of nine color sets, and the RenderPressed and RenderMouseOver flags pick one visual state
 * within that set. Each color set is a RenderHelper holding one ButtonBrushAndPens per state; all
 * of them are built once, by static field initializers and the static constructor, and every
 * instance shares them. OnRender draws an outer edge, then a filled inner rounded rectangle with a
 * middle border, and, when RenderDefaulted is set, a dashed rectangle inside that. It then starts
 * 100 ms color animations that move the instance's own cached fill brush toward the chosen state's
 * colors. Measure and arrange keep a fixed 6-unit frame around the child, and for the Menu color
 * set lastState drives a fade of the borders between the common and mouse-over states.
 */
using System;
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls;
using System.Windows.Media.Animation;

namespace CleanMyPC.Controls.Buttons
{
    /// <summary>
    /// Every visual change goes through OnRender: the four dependency properties below are
    /// registered with AffectsRender, so setting any of them invalidates the visual and queues a
    /// new render pass. That pass picks the colors, redraws, and restarts the fill and border
    /// animations.
    /// </summary>
    public class ColoredButtonChrome : Decorator
    {
        /// <summary>
        /// Holds the state chosen by the previous OnRender call. It starts at Unknown, the enum's
        /// first and default value, so the first render can never match either Menu fade
        /// transition. It is updated after every render for every color, though only the Menu
        /// branch reads it.
        /// </summary>
        private ColoredButtonChromeStates lastState;
        /// <summary>
        /// When true, OnRender adds a dashed rectangle just inside the middle border, drawn with
        /// the shared RenderDefaultedPen. It defaults to false and, being AffectsRender, triggers a
        /// redraw when changed.
        /// </summary>
        public static DependencyProperty RenderDefaultedProperty =
            DependencyProperty.Register("RenderDefaulted", typeof(bool), typeof(ColoredButtonChrome), new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Chooses MouseOverState, but only while RenderPressed is false, because pressed takes
        /// priority in OnRender. For the Menu color set, a change between this state and the common
        /// state is what starts the border fade.
        /// </summary>
        public static DependencyProperty RenderMouseOverProperty =
            DependencyProperty.Register("RenderMouseOver", typeof(bool), typeof(ColoredButtonChrome), new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Has the highest priority among the state flags. While it is true, PressedState is drawn
        /// whatever RenderMouseOver says, and the Menu fade does not run.
        /// </summary>
        public static DependencyProperty RenderPressedProperty =
            DependencyProperty.Register("RenderPressed", typeof(bool), typeof(ColoredButtonChrome), new FrameworkPropertyMetadata((bool)false, FrameworkPropertyMetadataOptions.AffectsRender));
        /// <summary>
        /// Selects the RenderHelper in OnRender and defaults to Green. A value outside the nine
        /// cases handled there, such as an integer cast to the enum, makes OnRender throw
        /// NotSupportedException.
        /// </summary>
        public static DependencyProperty ButtonColorProperty =
            DependencyProperty.Register("ButtonColor", typeof(ColoredButtonColors), typeof(ColoredButtonChrome), new FrameworkPropertyMetadata((object)ColoredButtonColors.Green, FrameworkPropertyMetadataOptions.AffectsRender));

        /// <summary>
        /// Every color set in this class follows one layout. Each Fill is a LinearGradientBrush
        /// running vertically from StartPoint (0.5,0) to EndPoint (0.5,1). Two stops share offset
        /// 0.5, so the color changes sharply at mid-height and the upper and lower halves blend
        /// separately. MiddleBorder is a 1-unit pen with a similar split gradient, and EdgeBorder
        /// is a 1-unit solid pen. Here CommonState and ActiveState carry identical values. The
        /// PressedState middle border has only two stops, so it shades smoothly from top to bottom
        /// with no midline split.
        /// </summary>
        private static RenderHelper GreenRenderHelper = new RenderHelper
        {
            CommonState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(123, 191, 84), 0),
                        new GradientStop(Color.FromRgb(73, 170, 36), 0.5),
                        new GradientStop(Color.FromRgb(15, 149, 32), 0.5),
                        new GradientStop(Color.FromRgb(73, 171, 43), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(177, 240, 143), 0),
                        new GradientStop(Color.FromRgb(117, 191, 43), 0.5),
                        new GradientStop(Color.FromRgb(74, 176, 32), 0.5),
                        new GradientStop(Color.FromRgb(123, 194, 49), 1),
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(68, 126, 59)), 1)
            },
            ActiveState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(123, 191, 84), 0),
                        new GradientStop(Color.FromRgb(73, 170, 36), 0.5),
                        new GradientStop(Color.FromRgb(15, 149, 32), 0.5),
                        new GradientStop(Color.FromRgb(73, 171, 43), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(177, 240, 143), 0),
                        new GradientStop(Color.FromRgb(117, 191, 43), 0.5),
                        new GradientStop(Color.FromRgb(74, 176, 32), 0.5),
                        new GradientStop(Color.FromRgb(123, 194, 49), 1),
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(68, 126, 59)), 1)
            },
            PressedState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(25, 144, 35), 0),
                        new GradientStop(Color.FromRgb(54, 174, 45), 0.5),
                        new GradientStop(Color.FromRgb(57, 176, 45), 0.5),
                        new GradientStop(Color.FromRgb(83, 184, 48), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(22, 122, 27), 0),
                        new GradientStop(Color.FromRgb(81, 177, 45), 1),
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(68, 126, 59)), 1)
            },
            MouseOverState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(143, 221, 99), 0),
                        new GradientStop(Color.FromRgb(85, 184, 47), 0.5),
                        new GradientStop(Color.FromRgb(23, 164, 41), 0.5),
                        new GradientStop(Color.FromRgb(96, 200, 64), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                       new GradientStop(Color.FromRgb(177, 240, 143), 0),
                       new GradientStop(Color.FromRgb(126, 202, 52), 0.5),
                       new GradientStop(Color.FromRgb(80, 187, 47), 0.5),
                       new GradientStop(Color.FromRgb(141, 216, 66), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(68, 126, 59)), 1)
            }
        };

        /// <summary>
        /// Follows the same four-state layout as the Green set. The EdgeBorder color is the same in
        /// all four states, so between states only the fill and the middle border change.
        /// CommonState and ActiveState are identical, and the pressed middle border again uses two
        /// stops.
        /// </summary>
        private static RenderHelper RedRenderHelper = new RenderHelper
        {
            CommonState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(251, 118, 84), 0),
                        new GradientStop(Color.FromRgb(221, 72, 51), 0.5),
                        new GradientStop(Color.FromRgb(212, 56, 34), 0.5),
                        new GradientStop(Color.FromRgb(232, 95, 76), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 173, 173), 0),
                        new GradientStop(Color.FromRgb(227, 96, 79), 0.5),
                        new GradientStop(Color.FromRgb(219, 83, 65), 0.5),
                        new GradientStop(Color.FromRgb(238, 119, 104), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(175, 8, 8)), 1)
            },
            ActiveState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(251, 118, 84), 0),
                        new GradientStop(Color.FromRgb(221, 72, 51), 0.5),
                        new GradientStop(Color.FromRgb(212, 56, 34), 0.5),
                        new GradientStop(Color.FromRgb(232, 95, 76), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 173, 173), 0),
                        new GradientStop(Color.FromRgb(227, 96, 79), 0.5),
                        new GradientStop(Color.FromRgb(219, 83, 65), 0.5),
                        new GradientStop(Color.FromRgb(238, 119, 104), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(175, 8, 8)), 1)
            },
            PressedState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(200, 49, 29), 0),
                        new GradientStop(Color.FromRgb(240, 71, 47), 0.5),
                        new GradientStop(Color.FromRgb(240, 71, 47), 0.5),
                        new GradientStop(Color.FromRgb(246, 79, 57), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(164, 39, 23), 0),
                        new GradientStop(Color.FromRgb(234, 75, 55), 1),
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(175, 8, 8)), 1)
            },
            MouseOverState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(254, 151, 126), 0),
                        new GradientStop(Color.FromRgb(243, 78, 53), 0.5),
                        new GradientStop(Color.FromRgb(237, 45, 7), 0.5),
                        new GradientStop(Color.FromRgb(251, 86, 45), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                       new GradientStop(Color.FromRgb(255, 173, 173), 0),
                       new GradientStop(Color.FromRgb(245, 101, 80), 0.5),
                       new GradientStop(Color.FromRgb(240, 74, 42), 0.5),
                       new GradientStop(Color.FromRgb(253, 112, 78), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(175, 8, 8)), 1)
            }
        };

        /// <summary>
        /// Same arrangement as the Green and Red sets: one edge color shared by every state,
        /// CommonState and ActiveState equal, and a two-stop middle border when pressed.
        /// </summary>
        private static RenderHelper OrangeRenderHelper = new RenderHelper
        {
            CommonState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 204, 89), 0),
                        new GradientStop(Color.FromRgb(254, 161, 0), 0.5),
                        new GradientStop(Color.FromRgb(245, 150, 0), 0.5),
                        new GradientStop(Color.FromRgb(239, 133, 0), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 225, 157), 0),
                        new GradientStop(Color.FromRgb(251, 170, 30), 0.5),
                        new GradientStop(Color.FromRgb(243, 160, 30), 0.5),
                        new GradientStop(Color.FromRgb(241, 145, 29), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(200, 118, 0)), 1)
            },
            ActiveState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 204, 89), 0),
                        new GradientStop(Color.FromRgb(254, 161, 0), 0.5),
                        new GradientStop(Color.FromRgb(245, 150, 0), 0.5),
                        new GradientStop(Color.FromRgb(239, 133, 0), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 225, 157), 0),
                        new GradientStop(Color.FromRgb(251, 170, 30), 0.5),
                        new GradientStop(Color.FromRgb(243, 160, 30), 0.5),
                        new GradientStop(Color.FromRgb(241, 145, 29), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(200, 118, 0)), 1)
            },
            PressedState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(222, 89, 0), 0),
                        new GradientStop(Color.FromRgb(255, 145, 0), 0.5),
                        new GradientStop(Color.FromRgb(255, 149, 0), 0.5),
                        new GradientStop(Color.FromRgb(236, 149, 0), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(214, 92, 16), 0),
                        new GradientStop(Color.FromRgb(229, 150, 21), 1),
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(200, 118, 0)), 1)
            },
            MouseOverState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(254, 183, 31), 0),
                        new GradientStop(Color.FromRgb(254, 137, 0), 0.5),
                        new GradientStop(Color.FromRgb(245, 110, 0), 0.5),
                        new GradientStop(Color.FromRgb(239, 124, 0), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                       new GradientStop(Color.FromRgb(254, 213, 118), 0),
                       new GradientStop(Color.FromRgb(251, 150, 30), 0.5),
                       new GradientStop(Color.FromRgb(243, 127, 30), 0.5),
                       new GradientStop(Color.FromRgb(241, 141, 29), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(200, 118, 0)), 1)
            }
        };

        /// <summary>
        /// Unlike the Green, Red, Orange and Blue sets, PressedState here has its own EdgeBorder
        /// color, so the outer outline also changes when the button is pressed. The Common, Active
        /// and MouseOver middle borders all start from the same top stop.
        /// </summary>
        private static RenderHelper GrayRenderHelper = new RenderHelper
        {
            CommonState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(236, 245, 254), 0),
                        new GradientStop(Color.FromRgb(219, 231, 246), 0.5),
                        new GradientStop(Color.FromRgb(207, 221, 238), 0.5),
                        new GradientStop(Color.FromRgb(207, 219, 235), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 255, 255), 0),
                        new GradientStop(Color.FromRgb(223, 234, 247), 0.5),
                        new GradientStop(Color.FromRgb(212, 225, 240), 0.5),
                        new GradientStop(Color.FromRgb(212, 223, 236), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(141, 162, 182)), 1)
            },
            ActiveState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(236, 245, 254), 0),
                        new GradientStop(Color.FromRgb(219, 231, 246), 0.5),
                        new GradientStop(Color.FromRgb(207, 221, 238), 0.5),
                        new GradientStop(Color.FromRgb(207, 219, 235), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 255, 255), 0),
                        new GradientStop(Color.FromRgb(223, 234, 247), 0.5),
                        new GradientStop(Color.FromRgb(212, 225, 240), 0.5),
                        new GradientStop(Color.FromRgb(212, 223, 236), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(141, 162, 182)), 1)
            },
            PressedState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(200, 212, 226), 0),
                        new GradientStop(Color.FromRgb(222, 232, 244), 0.5),
                        new GradientStop(Color.FromRgb(222, 232, 244), 0.5),
                        new GradientStop(Color.FromRgb(224, 233, 244), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(180, 195, 209), 0),
                        new GradientStop(Color.FromRgb(217, 227, 238), 1),
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(164, 185, 206)), 1)
            },
            MouseOverState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(230, 239, 250), 0),
                        new GradientStop(Color.FromRgb(205, 224, 248), 0.5),
                        new GradientStop(Color.FromRgb(179, 205, 236), 0.5),
                        new GradientStop(Color.FromRgb(212, 229, 251), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 255, 255), 0),
                        new GradientStop(Color.FromRgb(217, 233, 251), 0.5),
                        new GradientStop(Color.FromRgb(206, 224, 248), 0.5),
                        new GradientStop(Color.FromRgb(212, 230, 254), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(141, 162, 182)), 1)
            }
        };

        /// <summary>
        /// Here the PressedState middle border keeps four stops with the mid-height split, where
        /// the Green, Red, Orange and Gray sets use two. The CommonState values of this set
        /// reappear unchanged as the ActiveState of the Tweet and Turquoise sets built in the
        /// static constructor.
        /// </summary>
        private static RenderHelper BlueRenderHelper = new RenderHelper
        {
            CommonState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(73, 163, 232), 0),
                        new GradientStop(Color.FromRgb(23, 102, 194), 0.5),
                        new GradientStop(Color.FromRgb(23, 82, 184), 0.5),
                        new GradientStop(Color.FromRgb(24, 120, 208), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(166, 213, 248), 0),
                        new GradientStop(Color.FromRgb(73, 135, 207), 0.5),
                        new GradientStop(Color.FromRgb(73, 119, 199), 0.5),
                        new GradientStop(Color.FromRgb(74, 153, 220), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(23, 93, 179)), 1)
            },
            ActiveState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(73, 163, 232), 0),
                        new GradientStop(Color.FromRgb(23, 102, 194), 0.5),
                        new GradientStop(Color.FromRgb(23, 82, 184), 0.5),
                        new GradientStop(Color.FromRgb(24, 120, 208), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(166, 213, 248), 0),
                        new GradientStop(Color.FromRgb(73, 135, 207), 0.5),
                        new GradientStop(Color.FromRgb(73, 119, 199), 0.5),
                        new GradientStop(Color.FromRgb(74, 153, 220), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(23, 93, 179)), 1)
            },
            PressedState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(28, 89, 167), 0),
                        new GradientStop(Color.FromRgb(31, 113, 216), 0.5),
                        new GradientStop(Color.FromRgb(31, 117, 219), 0.5),
                        new GradientStop(Color.FromRgb(32, 129, 228), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(26, 80, 129), 0),
                        new GradientStop(Color.FromRgb(29, 101, 176), 0.5),
                        new GradientStop(Color.FromRgb(29, 105, 179), 0.5),
                        new GradientStop(Color.FromRgb(31, 125, 215), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(23, 93, 179)), 1)
            },
            MouseOverState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(79, 175, 250), 0),
                        new GradientStop(Color.FromRgb(30, 113, 209), 0.5),
                        new GradientStop(Color.FromRgb(30, 93, 202), 0.5),
                        new GradientStop(Color.FromRgb(33, 138, 234), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                    new GradientStop(Color.FromRgb(166, 213, 248), 0),
                    new GradientStop(Color.FromRgb(79, 144, 219), 0.5),
                    new GradientStop(Color.FromRgb(79, 128, 213), 0.5),
                    new GradientStop(Color.FromRgb(81, 168, 242), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(23, 93, 179)), 1)
            }
        };

        /// <summary>
        /// Only CommonState is set here, so the other three states stay null until the static
        /// constructor points them at this same object. C# runs static field initializers before
        /// the static constructor body, so this field is already assigned when that aliasing
        /// happens.
        /// </summary>
        private static RenderHelper DisabledRenderHelper = new RenderHelper
        {
            CommonState = new ButtonBrushAndPens
            {
                Fill = new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(240, 244, 249), 0),
                        new GradientStop(Color.FromRgb(231, 238, 246), 0.5),
                        new GradientStop(Color.FromRgb(220, 230, 243), 0.5),
                        new GradientStop(Color.FromRgb(220, 230, 243), 1)
                    }
                },
                MiddleBorder = new Pen(new LinearGradientBrush
                {
                    StartPoint = new Point(0.5, 0),
                    EndPoint = new Point(0.5, 1),
                    GradientStops = new GradientStopCollection
                    {
                        new GradientStop(Color.FromRgb(255, 255, 255), 0),
                        new GradientStop(Color.FromRgb(236, 242, 248), 0.5),
                        new GradientStop(Color.FromRgb(228, 235, 246), 0.5),
                        new GradientStop(Color.FromRgb(228, 235, 246), 1)
                    }
                }, 1.0),
                EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(199, 216, 231)), 1)
            }
        };

        /// <summary>
        /// Declared without an initializer and assigned in the static constructor. OnRender never
        /// draws it directly; it clones it on every render so that the opacity animations act on a
        /// copy.
        /// </summary>
        private static RenderHelper MenuRenderHelper;
        /// <summary>
        /// Assigned in the static constructor from a fully built local, like the Menu set.
        /// </summary>
        private static RenderHelper TweetRenderHelper;
        /// <summary>
        /// Assigned last in the static constructor. After that, all nine RenderHelper fields used
        /// by OnRender are non-null.
        /// </summary>
        private static RenderHelper TurquoiseRenderHelper;

        /// <summary>
        /// Runs once, before the first instance is created or a static member is used, and after
        /// the field initializers above. It finishes the Disabled set and builds the Menu, Tweet
        /// and Turquoise sets.
        /// </summary>
        static ColoredButtonChrome()
        {
            // The chained assignment makes all four states of the Disabled set refer to one
            // ButtonBrushAndPens object. The pressed and mouse-over flags therefore draw identical
            // output, and the fill animation always has the same target. Editing any of the four
            // states edits all of them.
            DisabledRenderHelper.MouseOverState = DisabledRenderHelper.ActiveState = DisabledRenderHelper.PressedState = DisabledRenderHelper.CommonState;

            // In the Menu set, every fill has five stops at offsets 0, 0.1, 0.2, 0.95 and 1. In
            // the Common, Active and MouseOver states every stop has alpha 0, so the fill paints
            // nothing; only PressedState has opaque fill colors. The Common border brushes start
            // at Opacity 0 while the MouseOver ones are opaque, and OnRender animates those
            // opacities on a per-render clone. The ActiveState pens have null brushes and stroke
            // nothing, yet they are real Pen objects, so Clone and the Thickness reads in OnRender
            // still work.
            var menuRenderHelper = new RenderHelper
            {
                CommonState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.1),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.2),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.95),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 1),
                        }
                    },
                    MiddleBorder = new Pen(new SolidColorBrush(Color.FromRgb(164, 185, 206)) { Opacity = 0.0 }, 1.0),
                    EdgeBorder =
                        new Pen(
                            new LinearGradientBrush
                            {
                                StartPoint = new Point(0.5, 0),
                                EndPoint = new Point(0.5, 1),
                                GradientStops = new GradientStopCollection
                                {
                                    new GradientStop(Color.FromRgb(247, 249, 252), 0),
                                    new GradientStop(Color.FromRgb(255, 255, 255), 1),
                                },
                                Opacity = 0.0
                            }, 1.0)
                },
                ActiveState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.1),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.2),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.95),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 1),
                        }
                    },
                    MiddleBorder = new Pen(null, 1),
                    EdgeBorder = new Pen(null, 1)
                },
                PressedState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(180, 195, 209), 0),
                            new GradientStop(Color.FromRgb(200, 212, 226), 0.1),
                            new GradientStop(Color.FromRgb(224, 233, 244), 0.2),
                            new GradientStop(Color.FromRgb(224, 233, 244), 0.95),
                            new GradientStop(Color.FromRgb(217, 227, 238), 1)
                        }
                    },
                    MiddleBorder = new Pen(new SolidColorBrush(Color.FromRgb(164, 185, 206)), 1),
                    EdgeBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(247, 249, 252), 0),
                            new GradientStop(Color.FromRgb(255, 255, 255), 1),
                        },
                    }, 1)
                },
                MouseOverState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.1),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.2),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 0.95),
                            new GradientStop(Color.FromArgb(0, 255, 255, 255), 1),
                        }
                    },
                    MiddleBorder = new Pen(new SolidColorBrush(Color.FromRgb(164, 185, 206)), 1),
                    EdgeBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(247, 249, 252), 0),
                            new GradientStop(Color.FromRgb(255, 255, 255), 1),
                        }
                    }, 1)
                }
            };

            // The field is assigned only after the whole object graph is built in the local, so
            // the field never points at a partly built set.
            MenuRenderHelper = menuRenderHelper;

            // Common, Pressed and MouseOver have their own colors and share one edge color.
            // ActiveState instead repeats the Blue set's common fill, middle border and edge
            // values. The pressed middle border here uses two stops.
            var tweetRenderHelper = new RenderHelper
            {
                CommonState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(86, 194, 247), 0),
                            new GradientStop(Color.FromRgb(33, 150, 209), 0.5),
                            new GradientStop(Color.FromRgb(33, 137, 189), 0.5),
                            new GradientStop(Color.FromRgb(74, 178, 231), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                        new GradientStop(Color.FromRgb(144, 216, 251), 0),
                        new GradientStop(Color.FromRgb(75, 170, 218), 0.5),
                        new GradientStop(Color.FromRgb(75, 159, 201), 0.5),
                        new GradientStop(Color.FromRgb(111, 195, 239), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(100, 170, 204)), 1)
                },
                ActiveState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(73, 163, 232), 0),
                            new GradientStop(Color.FromRgb(23, 102, 194), 0.5),
                            new GradientStop(Color.FromRgb(23, 82, 184), 0.5),
                            new GradientStop(Color.FromRgb(24, 120, 208), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(166, 213, 248), 0),
                            new GradientStop(Color.FromRgb(73, 135, 207), 0.5),
                            new GradientStop(Color.FromRgb(73, 119, 199), 0.5),
                            new GradientStop(Color.FromRgb(74, 153, 220), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(23, 93, 179)), 1)
                },
                PressedState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(30, 117, 165), 0),
                            new GradientStop(Color.FromRgb(52, 156, 208), 0.5),
                            new GradientStop(Color.FromRgb(52, 156, 208), 0.5),
                            new GradientStop(Color.FromRgb(69, 172, 225), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(24, 94, 138), 0),
                            new GradientStop(Color.FromRgb(66, 163, 214), 1),
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(100, 170, 204)), 1)
                },
                MouseOverState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(86, 211, 247), 0),
                            new GradientStop(Color.FromRgb(33, 165, 209), 0.5),
                            new GradientStop(Color.FromRgb(33, 154, 189), 0.5),
                            new GradientStop(Color.FromRgb(77, 196, 234), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                        new GradientStop(Color.FromRgb(144, 227, 251), 0),
                        new GradientStop(Color.FromRgb(75, 182, 218), 0.5),
                        new GradientStop(Color.FromRgb(75, 173, 201), 0.5),
                        new GradientStop(Color.FromRgb(114, 210, 240), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(100, 170, 204)), 1)
                }
            };

            // Publishes the finished Tweet set to its static field.
            TweetRenderHelper = tweetRenderHelper;

            // Arranged like the Tweet set: ActiveState repeats the Blue common values, while the
            // other three states share their own edge color. Here the pressed middle border keeps
            // four stops with a near-split at 0.5.
            var turquoiseRenderHelper = new RenderHelper
            {
                CommonState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(223, 253, 255), 0),
                            new GradientStop(Color.FromRgb(217, 251, 254), 0.5),
                            new GradientStop(Color.FromRgb(191, 231, 244), 0.5),
                            new GradientStop(Color.FromRgb(199, 238, 247), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                        new GradientStop(Color.FromRgb(255, 255, 255), 0),
                        new GradientStop(Color.FromRgb(196, 233, 243), 0.5),
                        new GradientStop(Color.FromRgb(188, 226, 240), 0.5),
                        new GradientStop(Color.FromRgb(206, 241, 249), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(94, 163, 191)), 1)
                },
                ActiveState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(73, 163, 232), 0),
                            new GradientStop(Color.FromRgb(23, 102, 194), 0.5),
                            new GradientStop(Color.FromRgb(23, 82, 184), 0.5),
                            new GradientStop(Color.FromRgb(24, 120, 208), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(166, 213, 248), 0),
                            new GradientStop(Color.FromRgb(73, 135, 207), 0.5),
                            new GradientStop(Color.FromRgb(73, 119, 199), 0.5),
                            new GradientStop(Color.FromRgb(74, 153, 220), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(23, 93, 179)), 1)
                },
                PressedState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(159, 201, 227), 0),
                            new GradientStop(Color.FromRgb(196, 235, 246), 0.5),
                            new GradientStop(Color.FromRgb(197, 236, 246), 0.5),
                            new GradientStop(Color.FromRgb(188, 229, 242), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(155, 196, 224), 0),
                            new GradientStop(Color.FromRgb(163, 204, 227), 0.5),
                            new GradientStop(Color.FromRgb(164, 205, 227), 0.5),
                            new GradientStop(Color.FromRgb(188, 225, 240), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(94, 163, 191)), 1)
                },
                MouseOverState = new ButtonBrushAndPens
                {
                    Fill = new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                            new GradientStop(Color.FromRgb(220, 252, 254), 0),
                            new GradientStop(Color.FromRgb(184, 232, 244), 0.5),
                            new GradientStop(Color.FromRgb(180, 226, 241), 0.5),
                            new GradientStop(Color.FromRgb(198, 238, 247), 1)
                        }
                    },
                    MiddleBorder = new Pen(new LinearGradientBrush
                    {
                        StartPoint = new Point(0.5, 0),
                        EndPoint = new Point(0.5, 1),
                        GradientStops = new GradientStopCollection
                        {
                        new GradientStop(Color.FromRgb(255, 255, 255), 0),
                        new GradientStop(Color.FromRgb(182, 227, 240), 0.5),
                        new GradientStop(Color.FromRgb(180, 222, 237), 0.5),
                        new GradientStop(Color.FromRgb(205, 241, 248), 1)
                        }
                    }, 1.0),
                    EdgeBorder = new Pen(new SolidColorBrush(Color.FromRgb(94, 163, 191)), 1)
                }
            };

            // This is the last assignment. From here on OnRender can dereference every color set
            // without a null check.
            TurquoiseRenderHelper = turquoiseRenderHelper;
        }

        /// <summary>
        /// Adds nothing beyond Decorator's constructor. FillBrush stays null and lastState stays
        /// Unknown until the first OnRender call sets them.
        /// </summary>
        public ColoredButtonChrome()
            : base()
        {
        }

        /// <summary>
        /// Reads and writes go through the dependency property system, so styles, triggers or
        /// bindings in a template can drive this flag as well as code.
        /// </summary>
        public bool RenderDefaulted
        {
            // Unboxes the stored object to bool. The registered default is false, so the cast
            // always succeeds.
            get { return (bool)GetValue(RenderDefaultedProperty); }
            set { SetValue(RenderDefaultedProperty, value); }
        }

        /// <summary>
        /// CLR wrapper for RenderMouseOverProperty. Setting it redraws because of AffectsRender.
        /// </summary>
        public bool RenderMouseOver
        {
            // Unboxes the stored value. It is false unless something has set it.
            get { return (bool)GetValue(RenderMouseOverProperty); }
            set { SetValue(RenderMouseOverProperty, value); }
        }

        /// <summary>
        /// CLR wrapper for RenderPressedProperty, which OnRender checks before the mouse-over flag.
        /// </summary>
        public bool RenderPressed
        {
            // Unboxes the stored value, false by default.
            get { return (bool)GetValue(RenderPressedProperty); }
            set { SetValue(RenderPressedProperty, value); }
        }

        /// <summary>
        /// CLR wrapper for ButtonColorProperty. Its value selects the color set on every render.
        /// </summary>
        public ColoredButtonColors ButtonColor
        {
            // Unboxes to the enum. The registered default is ColoredButtonColors.Green.
            get { return (ColoredButtonColors)GetValue(ButtonColorProperty); }
            set { SetValue(ButtonColorProperty, value); }
        }

        /// <summary>
        /// Asks the child for its size with 6 units removed from each dimension, then adds the 6
        /// back. This keeps room for the edge, the middle border and the child offset that
        /// ArrangeOverride applies. For example, with 200x40 available the child is measured at
        /// 194x34; if it then wants 80x20, this returns 86x26.
        /// </summary>
        protected override Size MeasureOverride(Size availableSize)
        {
            // A placeholder only. It is overwritten by the child's DesiredSize before it is used
            // and is never returned as is.
            Size size = Size.Empty;

            // Math.Max keeps the child's space from going negative, which Size does not allow. An
            // available size of 4x4 measures the child at 0x0. An infinite available size stays
            // infinite, because infinity minus 6 is still infinity.
            Size childSize = new Size(Math.Max(availableSize.Width - 6.0, 0), Math.Max(availableSize.Height - 6.0, 0));

            // Decorator holds at most one child. With none, only the frame size is reported.
            if (this.Child != null)
            {
                // The child's DesiredSize is valid only after this Measure call, which is why it
                // is read on the next line.
                this.Child.Measure(childSize);
                // The size the child asked for, capped by the layout system at the childSize just
                // passed in.
                size = this.Child.DesiredSize;
                // Adds back the same 6 units removed above, so the frame and child fit exactly. A
                // child desiring 80x20 yields 86x26.
                return new Size(size.Width + 6.0, size.Height + 6.0);
            }
            else
            {
                // With no child, the chrome still asks for 6x6 so that the frame has room to draw.
                return new Size(6.0, 6.0);
            }
        }

        /// <summary>
        /// Shared by every instance for the RenderDefaulted rectangle. It is a 1-unit black pen
        /// with alpha 74 of 255, so it is translucent. The dash array is scaled by the pen
        /// thickness, so at thickness 1 it draws 2 units on and 1 unit off, starting at offset 1.
        /// Flat caps stop each dash from extending past its length.
        /// </summary>
        private static Pen RenderDefaultedPen =
            new Pen(new SolidColorBrush(Color.FromArgb(74, 0, 0, 0)), 1.0d) { DashStyle = new DashStyle(new double[] { 2, 1 }, 1), DashCap = PenLineCap.Flat };

        /// <summary>
        /// Picks a color set and a state, draws the edge, the filled inner rectangle and the
        /// optional dashed rectangle, and then starts the animations. The animations are applied
        /// after the draw calls: the drawing keeps references to the same unfrozen brushes, so
        /// later changes to them still show on screen.
        /// </summary>
        protected override void OnRender(DrawingContext dc)
        {
            // Starts the outer rectangle one unit in from the top-left corner and lets it reach
            // the far edges. For a 100x30 element this is (1,1) to (100,30), with width 99 and
            // height 29. An ActualWidth or ActualHeight below 1 would give a negative size, which
            // Rect rejects.
            Rect childRect = new Rect(1, 1, this.ActualWidth - 1.0, this.ActualHeight - 1.0);

            // Receives the color set chosen by the switch. Every branch either assigns it or
            // throws, so it is always set when read.
            RenderHelper renderHelper;
            // Maps each of the nine enum values to its static color set. Only the Menu case makes
            // a copy; the rest hand out the shared object.
            switch (this.ButtonColor)
            {
                // The default color set, because ButtonColorProperty defaults to Green.
                case ColoredButtonColors.Green: renderHelper = GreenRenderHelper; break;
                // Shared static set, used without copying.
                case ColoredButtonColors.Red: renderHelper = RedRenderHelper; break;
                // Shared static set, used without copying.
                case ColoredButtonColors.Orange: renderHelper = OrangeRenderHelper; break;
                // Shared static set. It is the only one of the first five whose pressed edge color
                // differs from its common one.
                case ColoredButtonColors.Gray: renderHelper = GrayRenderHelper; break;
                // Shared static set, whose common values the Tweet and Turquoise sets reuse as
                // their active state.
                case ColoredButtonColors.Blue: renderHelper = BlueRenderHelper; break;
                // All four states of this set are the same object, so the state branch below makes
                // no visible difference.
                case ColoredButtonColors.Disabled: renderHelper = DisabledRenderHelper; break;
                // Menu is cloned on every render because the code at the end applies opacity
                // animation clocks to its pen brushes. Cloning confines those clocks to this
                // render's copies and leaves the static brushes at their base opacities, 0 for
                // common and 1 for mouse-over. Each pass therefore allocates new brushes and pens.
                case ColoredButtonColors.Menu: renderHelper = MenuRenderHelper.Clone(); break;
                // Shared static set built in the static constructor.
                case ColoredButtonColors.Tweet: renderHelper = TweetRenderHelper; break;
                // Shared static set built in the static constructor.
                case ColoredButtonColors.Turquoise: renderHelper = TurquoiseRenderHelper; break;
                // Reached by any enum value not listed above. Layout has already run, but this
                // render pass fails with the exception.
                default: throw new NotSupportedException();
            }

            // The brush and pens for the chosen state. ActiveState is never picked here; only
            // Pressed, MouseOver and Common are.
            ButtonBrushAndPens brushAndPens;
            // The state recorded in lastState at the end of this method, which the Menu fade uses
            // to detect transitions.
            ColoredButtonChromeStates state;
            // Pressed wins over mouse-over. If both flags are true, PressedState is drawn and the
            // state is Pressed.
            if (this.RenderPressed)
            {
                // For the Disabled set this is the same object as CommonState, so pressing changes
                // nothing visible.
                brushAndPens = renderHelper.PressedState;
                // Recording Pressed means a later move back to MouseOver or Common does not match
                // either Menu fade condition.
                state = ColoredButtonChromeStates.Pressed;
            }
            else if (this.RenderMouseOver)
            {
                // Used only when the button is not pressed.
                brushAndPens = renderHelper.MouseOverState;
                // Recording MouseOver lets the next render detect a MouseOver-to-Common
                // transition.
                state = ColoredButtonChromeStates.MouseOver;
            }
            else
            {
                // Used when neither flag is set, including the first render of a newly created
                // chrome.
                brushAndPens = renderHelper.CommonState;
                // Common is one end of each of the two Menu fade transitions.
                state = ColoredButtonChromeStates.Common;
            }

            // Creates the per-instance fill brush lazily, on the first render, as a modifiable
            // copy of that state's fill. CloneCurrentValue copies the current values, not any
            // running animations. Later renders keep this brush and animate its stops rather than
            // swapping in a new brush, so it keeps the stop count of the first fill it copied.
            // Within each color set every state's fill has the same count: four, or five for Menu.
            if (FillBrush == null)
                FillBrush = brushAndPens.Fill.CloneCurrentValue();

            // Guidelines half a unit outside each edge make WPF snap the 1-unit stroke to device
            // pixels, which keeps it sharp. For the rectangle (1,1,99,29), the x guidelines are
            // 0.5 and 100.5 and the y guidelines are 0.5 and 30.5.
            dc.PushGuidelineSet(new GuidelineSet(
                new[] { childRect.Left - 0.5, childRect.Right + 0.5 },
                new[] { childRect.Top - 0.5, childRect.Bottom + 0.5 }));

            // The outermost shape has no fill, only the state's EdgeBorder stroke, with corner
            // radius 3. For the Menu active state the pen has no brush, so nothing appears.
            dc.DrawRoundedRectangle(null, brushAndPens.EdgeBorder, childRect, 3, 3);
            // Removes the guideline set so that the next shape can push guidelines matching its
            // own rectangle.
            dc.Pop();

            // Shrinks the rectangle by the edge pen's thickness on every side, so the inner shape
            // sits just inside the outline. With thickness 1, (1,1,99,29) becomes (2,2,97,27).
            // This reads EdgeBorder.Thickness directly, so every state must have a non-null
            // EdgeBorder; all nine sets provide one.
            childRect = new Rect(childRect.Left + brushAndPens.EdgeBorder.Thickness, childRect.Top + brushAndPens.EdgeBorder.Thickness,
                                                  childRect.Width - (2 * brushAndPens.EdgeBorder.Thickness), childRect.Height - (2 * brushAndPens.EdgeBorder.Thickness));
            // New guidelines for the inner rectangle, again half a unit outside its edges: for
            // (2,2,97,27) that is x 1.5 and 99.5, y 1.5 and 29.5.
            dc.PushGuidelineSet(new GuidelineSet(
                new[] { childRect.Left - 0.5, childRect.Right + 0.5 },
                new[] { childRect.Top - 0.5, childRect.Bottom + 0.5 }));
            // Fills with the instance's FillBrush rather than the state's Fill, so what shows is
            // the animated copy moving toward the state's colors. The MiddleBorder pen strokes its
            // outline with corner radius 2.
            dc.DrawRoundedRectangle(FillBrush, brushAndPens.MiddleBorder, childRect, 2, 2);
            // Removes the inner guideline set before the optional dashed rectangle pushes its own.
            dc.Pop();

            // The dashed rectangle sits inside everything else and is drawn only while
            // RenderDefaulted is true.
            if (this.RenderDefaulted)
            {
                // Insets by the middle pen's thickness, or by nothing if that pen is null. With
                // thickness 1, (2,2,97,27) becomes (3,3,95,25).
                var inset = brushAndPens.MiddleBorder == null ? 0.0 : brushAndPens.MiddleBorder.Thickness;
                // The same edge-inset arithmetic as for the inner rectangle: thickness comes off
                // each side, so twice the thickness comes off the width and the height.
                childRect = new Rect(childRect.Left + inset, childRect.Top + inset,
                                                      childRect.Width - (2 * inset), childRect.Height - (2 * inset));
                // Snaps the dashed rectangle the same way as the two shapes above.
                dc.PushGuidelineSet(new GuidelineSet(
                    new[] { childRect.Left - 0.5, childRect.Right + 0.5 },
                    new[] { childRect.Top - 0.5, childRect.Bottom + 0.5 }));
                // Uses the shared translucent dashed pen, no fill, and corner radius 1.
                dc.DrawRoundedRectangle(null, RenderDefaultedPen, childRect, 1, 1);
                // Pops the dashed rectangle's guideline set so the push and pop calls stay
                // balanced.
                dc.Pop();
            }

            // Starts one color animation per fill stop. The empty catch swallows any exception
            // from this block, and rendering goes on without the fill transition.
            try
            {
                // The as-cast yields null for a Fill that is not a GradientBrush, and the next
                // line then throws, which the catch absorbs. Every fill defined in this class is a
                // LinearGradientBrush.
                var stops = (brushAndPens.Fill as GradientBrush).GradientStops;
                // The same index i is used into both the state's stops and FillBrush's stops. The
                // pairing holds because within a color set all state fills have the same stop
                // count.
                for (int i = 0; i < stops.Count; i++)
                {
                    // The target stop taken from the chosen state's fill.
                    var stop = stops[i];
                    // A ColorAnimation built with only a target and a 100 ms duration animates
                    // from the stop's current color, animated or not, to that target.
                    // Color.FromArgb rebuilds the same color from its four channels.
                    // ApplyAnimationClock replaces any clock already on the stop, so a change of
                    // state mid-animation continues from the color shown at that moment. When the
                    // state has not changed, the animation runs toward the color already shown.
                    var ca = new ColorAnimation(Color.FromArgb(stop.Color.A, stop.Color.R, stop.Color.G, stop.Color.B), new Duration(TimeSpan.FromMilliseconds(100)));
                    (FillBrush as GradientBrush).GradientStops[i].ApplyAnimationClock(GradientStop.ColorProperty, ca.CreateClock());
                }
            }
            catch { }

            // Only the Menu set fades its borders. The other sets switch pens instantly with the
            // state.
            if (ButtonColor == ColoredButtonColors.Menu)
            {
                // Fades in only on a direct Common-to-MouseOver change. Changes involving Pressed,
                // and the first render from Unknown, show the borders at their base opacity
                // straight away.
                if (this.lastState == ColoredButtonChromeStates.Common && state == ColoredButtonChromeStates.MouseOver)
                {
                    // The explicit start value of 0 makes the fade always begin from invisible,
                    // even though these brushes' base opacity is 1.
                    var da = new DoubleAnimation(0.0, 1.0, new Duration(TimeSpan.FromMilliseconds(100)));
                    // One clock shared by both brushes keeps the middle and edge borders fading in
                    // step.
                    var clock = da.CreateClock();
                    // Acts on the freshly cloned MouseOver brushes that were just drawn. Because
                    // the drawing refers to these unfrozen brushes, animating their Opacity
                    // changes what is on screen. Without this clock they would show at full
                    // opacity at once.
                    renderHelper.MouseOverState.MiddleBorder.Brush.ApplyAnimationClock(Brush.OpacityProperty, clock);
                    // The same clock on the outer edge brush, so both borders reach opacity 1
                    // together after 100 ms.
                    renderHelper.MouseOverState.EdgeBorder.Brush.ApplyAnimationClock(Brush.OpacityProperty, clock);
                }
                else if (this.lastState == ColoredButtonChromeStates.MouseOver && state == ColoredButtonChromeStates.Common)
                {
                    // The reverse fade, from 1 to 0, for a MouseOver-to-Common change. The Common
                    // border brushes have a base opacity of 0, so the animation briefly makes them
                    // visible and then holds at 0 when it ends.
                    var da = new DoubleAnimation(1.0, 0.0, new Duration(TimeSpan.FromMilliseconds(100)));
                    // A single clock again, so the two border brushes fade out together.
                    var clock = da.CreateClock();
                    // Targets the cloned CommonState brushes, the ones drawn in this common-state
                    // render.
                    renderHelper.CommonState.MiddleBorder.Brush.ApplyAnimationClock(Brush.OpacityProperty, clock);
                    // The outer edge fades on the same clock as the middle border.
                    renderHelper.CommonState.EdgeBorder.Brush.ApplyAnimationClock(Brush.OpacityProperty, clock);
                }
            }
            // Stored after all drawing so that the next render compares its state with this one.
            // It is updated for every color, even though only Menu reads it.
            this.lastState = state;
        }
        /// <summary>
        /// The per-instance fill brush that OnRender draws with and animates. It stays null until
        /// the first render and is never replaced after that.
        /// </summary>
        private Brush FillBrush = null;

        /// <summary>
        /// Places the child 4 units from the left and top and gives it 6 units less width and
        /// height, which leaves a 2-unit margin on the right and bottom. For 100x30 the child gets
        /// (4,4) with size 94x24 and ends at (98,28). The subtraction matches the 6 units reserved
        /// in MeasureOverride. The chrome itself keeps the full size offered.
        /// </summary>
        protected override Size ArrangeOverride(Size arrangeSize)
        {
            // With no child there is nothing to place, and only the drawn frame occupies the
            // space.
            if (this.Child != null)
            {
                // The offset of 4 puts the child inside the inner rectangle, which ends its 1-unit
                // border at x and y 3 for a 1-unit edge and middle pen.
                this.Child.Arrange(new Rect(new Point(4, 4), new Size(arrangeSize.Width - 6.0, arrangeSize.Height - 6.0)));
            }

            // Claims exactly the size offered, so the frame drawn in OnRender fills the element's
            // whole ActualWidth and ActualHeight.
            return arrangeSize;
        }
        /// <summary>
        /// Returns true when either dimension of size1 is strictly larger than the same dimension
        /// of size2. For example, (10,5) against (8,6) gives true because of the width, even though
        /// the height is smaller.
        /// </summary>
        private bool IsGreater(Size size1, Size size2)
        {
            // Height and width are joined with OR, not AND, so one larger dimension is enough.
            var result = size1.Height > size2.Height || size1.Width > size2.Width;
            return result;
        }
        /// <summary>
        /// Like IsGreater but with &gt;=, so two equal sizes give true. (8,6) against (8,7) also
        /// gives true, through the equal width.
        /// </summary>
        private bool IsGreaterOrEqual(Size size1, Size size2)
        {
            // Either dimension being at least as large satisfies the check.
            var result = size1.Height >= size2.Height || size1.Width >= size2.Width;
            return result;
        }

        /// <summary>
        /// The visual states recorded in lastState. There is no member for ActiveState, because
        /// OnRender never chooses it.
        /// </summary>
        private enum ColoredButtonChromeStates
        {
            /// <summary>
            /// The default value of the lastState field, present only before the first render
            /// finishes.
            /// </summary>
            Unknown,
            /// <summary>
            /// Recorded when neither the pressed nor the mouse-over flag is set.
            /// </summary>
            Common,
            /// <summary>
            /// Recorded when the mouse-over flag is set and the pressed flag is not.
            /// </summary>
            MouseOver,
            /// <summary>
            /// Recorded whenever the pressed flag is set, whatever the mouse-over flag says.
            /// </summary>
            Pressed
        }
        /// <summary>
        /// One color set: the brush and pens for each of four visual states. The instances are
        /// static and shared by all chromes. They are not frozen, which is what allows the Menu
        /// copy's brushes to be animated.
        /// </summary>
        private sealed class RenderHelper
        {
            /// <summary>
            /// Drawn when neither the pressed nor the mouse-over flag is set. For Menu, its border
            /// brushes start at Opacity 0.
            /// </summary>
            public ButtonBrushAndPens CommonState { get; set; }
            /// <summary>
            /// Filled in for every set, but OnRender's state choice never selects it.
            /// </summary>
            public ButtonBrushAndPens ActiveState { get; set; }
            /// <summary>
            /// Drawn when the mouse-over flag is set and the pressed flag is not.
            /// </summary>
            public ButtonBrushAndPens MouseOverState { get; set; }
            /// <summary>
            /// Drawn whenever the pressed flag is set.
            /// </summary>
            public ButtonBrushAndPens PressedState { get; set; }
            /// <summary>
            /// Builds a new set by cloning each state, so animating the copy leaves the static
            /// original alone. A null state would throw here. Disabled's four aliased states would
            /// become four separate copies, but only Menu is cloned.
            /// </summary>
            internal RenderHelper Clone()
            {
                // Each state is cloned on its own through ButtonBrushAndPens.Clone, which
                // deep-copies its brush and pens.
                return new RenderHelper
                {
                    CommonState = this.CommonState.Clone(),
                    ActiveState = this.ActiveState.Clone(),
                    MouseOverState = this.MouseOverState.Clone(),
                    PressedState = this.PressedState.Clone()
                };
            }
        }
        /// <summary>
        /// The drawing resources for one state: Fill paints the inner rounded rectangle,
        /// MiddleBorder strokes the outline of that rectangle, and EdgeBorder strokes the outermost
        /// rounded rectangle.
        /// </summary>
        private sealed class ButtonBrushAndPens
        {
            /// <summary>
            /// Copied once per instance into FillBrush, and after that used only as the set of
            /// target colors for the stop animations.
            /// </summary>
            public Brush Fill { get; set; }
            /// <summary>
            /// Stroked around the inner rectangle. Its Thickness also sets the inset of the dashed
            /// rectangle, with null treated as 0.
            /// </summary>
            public Pen MiddleBorder { get; set; }
            /// <summary>
            /// Its Thickness sets how far the inner rectangle is inset, so OnRender needs it to be
            /// non-null in every state.
            /// </summary>
            public Pen EdgeBorder { get; set; }
            /// <summary>
            /// Freezable.Clone returns deep, modifiable copies that keep base values such as an
            /// Opacity of 0. Animation clocks applied later to the copy therefore leave the
            /// original brush untouched. All three members must be non-null, because Clone is
            /// called on each one.
            /// </summary>
            internal ButtonBrushAndPens Clone()
            {
                // Even a pen with a null brush clones without error, which is what the Menu active
                // state relies on.
                return new ButtonBrushAndPens
                {
                    Fill = this.Fill.Clone(),
                    MiddleBorder = this.MiddleBorder.Clone(),
                    EdgeBorder = this.EdgeBorder.Clone(),
                };
            }
        }
    }
}
