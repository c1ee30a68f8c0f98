/*
 * Helpers for views: a timed background flash on a view, visibility changes, walking up the view
 * tree and reading the screen orientation. The flash relies on the shared static ValidatorTimer,
 * and a flash requested while that timer is enabled is skipped. Each timer tick hops to the UI
 * thread to recolor the view. The other helpers are independent: each catches its exceptions,
 * reports them and returns a default such as null or Portrait.
 */
using System;

using Android.App;
using Android.Views;
using Android.Graphics;
using Android.Content.Res;
using Android.Util;
using Android.Nfc;

using System.Timers;
using SELDANOR.MobileApps.UI.Controls;
using SELDANOR.MobileApps.Data.Base;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// Visual util.
    /// </summary>
    public static class VisualUtil
    {
        /// <summary>
        /// Shared by every call to SetEditViewBackroundFlashAnimation; a call made while it is
        /// enabled returns without starting another flash.
        /// </summary>
        private static System.Timers.Timer validatorTimer;
        public static System.Timers.Timer ValidatorTimer
        {
            get
            {
                return validatorTimer;
            }
            set
            {
                validatorTimer = value;
            }
        }

        /// <summary>
        /// Sets the edit view backround flash animation.
        /// </summary> 
        public static void SetEditViewBackroundFlashAnimation(Activity activity, View editTextComponent, Color foregroundColor, Color backroundColor)
        {
            int repeatCount_;
            int maxRepeatCount_;

            try
            {
                // if timer is active, skip this step
                if (ValidatorTimer != null && ValidatorTimer.Enabled)
                {
                    return;
                }

                // get timer instance
                ValidatorTimer = RS_Timer.GetMainTimerComponent();
                // Ticks are 500 ms apart; with at most eight ticks, the flash lasts about four
                // seconds.
                ValidatorTimer.Interval = 500;

                // The counter is a local captured by the handler, so each call keeps its own
                // count.
                repeatCount_ = 0;
                maxRepeatCount_ = 8;
                ValidatorTimer.Elapsed += (sender, e) =>
                {                    
                    if (activity != null)
                    {
                        // System.Timers.Timer raises Elapsed on a thread-pool thread, and views
                        // may be changed only on the UI thread, hence RunOnUiThread.
                        activity.RunOnUiThread(() => 
                        {
                            try
                            {
                                repeatCount_ = repeatCount_ + 1;                                
                                // On the eighth tick the timer is disposed, which ends the
                                // flashing; the color for that tick is still applied below.
                                if (repeatCount_ >= maxRepeatCount_)
                                {
                                    ValidatorTimer.Dispose();
                                }

                                // Counts for which IsOdd is true get foregroundColor and the rest
                                // get backroundColor. If IsOdd tests parity, tick 1 shows the
                                // foreground, tick 2 the background, and tick 8 leaves the view in
                                // backroundColor.
                                if (DataUtil.IsOdd(repeatCount_))
                                {
                                    editTextComponent.SetBackgroundColor(foregroundColor);
                                }
                                else
                                {
                                    editTextComponent.SetBackgroundColor(backroundColor);
                                }
                            }
                            catch (Exception ex)
                            {
                                string err_msg = "Error in  SELDANOR.MobileApps.Utils.VisualUtil.SetEditViewBackroundFlashAnimation (RunOnUiThread): " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
                            }
                        });
                    }
                };
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.VisualUtil.SetEditViewBackroundFlashAnimation: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }

        /// <summary>
        /// Sets the View visibility.
        /// </summary> 
        public static void EnableDisableComponent(View view, ViewStates viewState)
        {
            try
            {
                // A null view throws here; the exception is reported and nothing else changes.
                view.Visibility = viewState;
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.VisualUtil.EnableDisableComponent: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }


        /// <summary>
        /// Gets the view's parent.
        /// </summary>
        public static View GetParentView(View childView, int level)
        {
            View parentView = null;
            try
            {
                // A null view or a level of zero or less returns null; level 1 gives the direct
                // parent.
                if (childView != null && level > 0)
                {
                    IViewParent parent = null;
                    // Each pass climbs one step. For level 2, the first pass takes
                    // childView.Parent and the second takes that parent's Parent, giving the
                    // grandparent.
                    for (int i = 0; i < level; i++)
                    {
                        if (parent == null)
                        {
                            parent = childView.Parent;
                        }
                        else
                        {
                            parent = parent.Parent;
                        }
                    }

                    if (parent != null)
                    {
                        // If the ancestor reached is not a View, this cast throws, the error is
                        // reported and null is returned.
                        parentView = (View)parent;
                    }
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.VisualUtil.GetParentView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }

            return parentView;           
        }



        /// <summary>
        /// Gets the view's root view.
        /// </summary>
        public static View GetRootView(View childView)
        {
            View parentView = null;
            try
            {
                if (childView != null)
                {
                    // RootView is the topmost view in the hierarchy that childView belongs to.
                    parentView = childView.RootView;
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.VisualUtil.GetRootView: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }

            return parentView;
        }


        /// <summary>
        /// Gets the orientation.
        /// </summary>
        public static Orientation GetOrientation()
        {
            Orientation orientationType = Orientation.Portrait;
            try
            {
                // Resources.System holds the system-wide configuration rather than the app's own;
                // Portrait is returned if reading it fails.
                orientationType = Resources.System.Configuration.Orientation;
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Validator.RS_Orientation.GetOrientation: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }

            return orientationType;
        }
    }
}
