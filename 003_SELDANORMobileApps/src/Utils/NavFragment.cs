/*
 * Swaps the fragment shown in the activity's mainFrameLayout container through a
 * FragmentTransaction. The three NavigateToFragment overloads differ in whether the new fragment
 * gets a tag. The third also uses a fade and skips the replace when the current fragment already
 * matches. A null activity or new fragment makes every overload do nothing, and exceptions are
 * reported rather than thrown.
 */
using System;

using Android.App;

namespace SELDANOR.MobileApps.Utils
{
    /// <summary>
    /// Nav fragment.
    /// </summary>
    public static class NavFragment
    {
        /// <summary>
        /// Navigates to fragment.
        /// </summary>
        public static void NavigateToFragment(Activity activity, Fragment newFragment)
        {
            try
            {
                if (activity != null && newFragment != null)
                {
                    FragmentTransaction ft = activity.FragmentManager.BeginTransaction();
                    // The activity layout must contain the mainFrameLayout view; whatever
                    // fragment is in it is replaced.
                    ft.Replace(Resource.Id.mainFrameLayout, newFragment);
                    // Commit only schedules the transaction; the fragment is swapped later on the
                    // main thread, not before this method returns.
                    ft.Commit();
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.NavFragment.NavigateToFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }

        /// <summary>
        /// Navigates to fragment.
        /// </summary>
        public static void NavigateToFragment(Activity activity, Fragment newFragment, string fragmentName)
        {
            try
            {
                if (activity != null && newFragment != null)
                {
                    FragmentTransaction ft = activity.FragmentManager.BeginTransaction();
                    // fragmentName becomes the fragment's tag, so the fragment can later be found
                    // with FindFragmentByTag or compared as actualFragment.Tag in the third
                    // overload.
                    ft.Replace(Resource.Id.mainFrameLayout, newFragment, fragmentName);
                    ft.Commit();
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.NavFragment.NavigateToFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }

        /// <summary>
        /// Navigates to fragment.
        /// </summary>
        public static void NavigateToFragment(Activity activity, Fragment actualFragment, Fragment newFragment, string fragmentName)
        {
            try
            {
                if (activity != null && newFragment != null)
                {
                    if (actualFragment != null)
                    {
                        // Tags are compared only when the current fragment has one; an untagged
                        // current fragment falls through to the type check.
                        if (!string.IsNullOrEmpty(actualFragment.Tag))
                        {
                            if (actualFragment.Tag == newFragment.Tag)
                            {
                                // fragment Tags are same, nothing to replace
                                return;
                            }
                        }

                        // Replacing is skipped whenever both fragments have the same runtime
                        // class, even if fragmentName differs. Passing a second instance of the
                        // class already on screen therefore leaves the screen unchanged and the
                        // new instance unused.
                        if (actualFragment.GetType() == newFragment.GetType())
                        {
                            // fragment type is same, nothing to replace
                            return;
                        }
                    }

                    FragmentTransaction ft = activity.FragmentManager.BeginTransaction();
                    ft.Replace(Resource.Id.mainFrameLayout, newFragment, fragmentName);
                    // The fade is set in this overload only; the other two replace without a
                    // transition.
                    ft.SetTransition(FragmentTransit.FragmentFade);
                    ft.Commit();
                }
            }
            catch (Exception ex)
            {
                string err_msg = "Error in SELDANOR.MobileApps.Utils.NavFragment.NavigateToFragment: " + ex.Message + System.Environment.NewLine + ex.StackTrace;
                SELDANOR.MobileApps.Data.Base.BaseSystemData.ExceptionLayer.CreateExceptionNotification(err_msg, true);
            }
        }        
    }
}
