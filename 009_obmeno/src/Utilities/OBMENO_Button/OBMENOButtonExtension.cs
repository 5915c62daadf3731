/*
 * Declares four independent attached boolean properties that any WPF element can carry, each
 * registered with obmenoButtonExtension as owner and defaulting to false. Each property follows
 * the static Get/Set pair pattern that XAML needs to read and write an attached property on an
 * element. The pairs share no state and do not interact, so setting one flag leaves the others
 * unchanged.
 */
using System.Windows;

namespace obmeno.Utilities.OBMENO_Button
{
    public class obmenoButtonExtension : DependencyObject
    {
        #region IsActive

        /// <summary>
        /// Registered under the name "IsActive"; UIPropertyMetadata(false) makes every element
        /// report false until a value is set on it.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.RegisterAttached("IsActive", typeof (bool), typeof (obmenoButtonExtension),
                new UIPropertyMetadata(false));

        public static bool GetIsActive(DependencyObject obj)
        {
            // GetValue returns object, and the unboxing cast cannot see null because the
            // registered default is false.
            return (bool) obj.GetValue(IsActiveProperty);
        }

        public static void SetIsActive(DependencyObject obj, bool value)
        {
            obj.SetValue(IsActiveProperty, value);
        }

        #endregion IsActive end

        #region IsSelected

        /// <summary>
        /// "IsSelected" and the "IsSelect" property below are separate registrations with separate
        /// storage, so a value set through one is not visible through the other.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof (bool), typeof (obmenoButtonExtension),
                new UIPropertyMetadata(false));

        public static bool GetIsSelected(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsSelectedProperty);
        }

        public static void SetIsSelected(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectedProperty, value);
        }

        #endregion IsSelected end

        #region IsSelect

        public static readonly DependencyProperty IsSelectProperty =
            DependencyProperty.RegisterAttached("IsSelect", typeof (bool), typeof (obmenoButtonExtension),
                new UIPropertyMetadata(false));

        public static bool GetIsSelect(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsSelectProperty);
        }

        public static void SetIsSelect(DependencyObject obj, bool value)
        {
            obj.SetValue(IsSelectProperty, value);
        }

        #endregion IsSelect end

        #region IsDisableWithClick --- Property

        /// <summary>
        /// Like the other flags, this one is only stored here; any behaviour tied to it must come
        /// from code that reads GetIsDisableWithClick.
        /// </summary>
        public static readonly DependencyProperty IsDisableWithClickProperty =
            DependencyProperty.RegisterAttached("IsDisableWithClick", typeof (bool), typeof (obmenoButtonExtension),
                new UIPropertyMetadata(false));

        public static bool GetIsDisableWithClick(DependencyObject obj)
        {
            return (bool) obj.GetValue(IsDisableWithClickProperty);
        }

        public static void SetIsDisableWithClick(DependencyObject obj, bool value)
        {
            obj.SetValue(IsDisableWithClickProperty, value);
        }

        #endregion IsDisableWithClick --- Property
    }
}
