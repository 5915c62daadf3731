/*
 * Declares five boolean attached properties, each defaulting to false, that markup or code can set
 * on any DependencyObject through the static Get/Set pairs. No change callback or validation is
 * registered, so setting a value only stores it. Any visual or behavioral effect depends on
 * styles, triggers or code that read these values.
 */
using System.Windows;
using System.Windows.Controls;

namespace obmeno.WPF.OBMENO_Button
{
    public class obmenoButtonExtension : DependencyObject
    {
        /// <summary>
        /// The name passed to RegisterAttached must match the Get/Set suffix so the XAML parser can
        /// find the accessors for IsActive.
        /// </summary>
        public static readonly DependencyProperty IsActiveProperty =
            DependencyProperty.RegisterAttached("IsActive", typeof(bool), typeof(obmenoButtonExtension),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.RegisterAttached("IsSelected", typeof(bool), typeof(obmenoButtonExtension),
            new UIPropertyMetadata(false));

        /// <summary>
        /// IsSelect is registered separately from IsSelected, so the two hold independent values on
        /// the same element.
        /// </summary>
        public static readonly DependencyProperty IsSelectProperty =
            DependencyProperty.RegisterAttached("IsSelect", typeof(bool), typeof(obmenoButtonExtension),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsGreenProperty =
            DependencyProperty.RegisterAttached("IsGreen", typeof(bool), typeof(obmenoButtonExtension),
            new UIPropertyMetadata(false));

        public static readonly DependencyProperty IsDisableWithClickProperty =
            DependencyProperty.RegisterAttached("IsDisableWithClick", typeof(bool), typeof(obmenoButtonExtension),
            new UIPropertyMetadata(false));

        /// <summary>
        /// Each getter unboxes the stored value; an element where the property was never set
        /// returns the false default from the metadata.
        /// </summary>
        public static bool GetIsActive(DependencyObject obj) { return (bool)obj.GetValue(IsActiveProperty); }
        public static void SetIsActive(DependencyObject obj, bool value) { obj.SetValue(IsActiveProperty, value); }
        public static bool GetIsSelected(DependencyObject obj) { return (bool)obj.GetValue(IsSelectedProperty); }
        public static void SetIsSelected(DependencyObject obj, bool value) { obj.SetValue(IsSelectedProperty, value); }
        public static bool GetIsSelect(DependencyObject obj) { return (bool)obj.GetValue(IsSelectProperty); }
        public static void SetIsSelect(DependencyObject obj, bool value) { obj.SetValue(IsSelectProperty, value); }
        public static bool GetIsGreen(DependencyObject obj) { return (bool)obj.GetValue(IsGreenProperty); }
        public static void SetIsGreen(DependencyObject obj, bool value) { obj.SetValue(IsGreenProperty, value); }
        public static bool GetIsDisableWithClick(DependencyObject obj) { return (bool)obj.GetValue(IsDisableWithClickProperty); }
        public static void SetIsDisableWithClick(DependencyObject obj, bool value) { obj.SetValue(IsDisableWithClickProperty, value); }
    }
}
