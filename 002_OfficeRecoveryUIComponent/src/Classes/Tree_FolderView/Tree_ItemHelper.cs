/*
 * Keeps a tri-state check mark consistent across a tree of items by using two WPF attached
 * properties: IsChecked, and ScanParent, which links an item to its parent. When an item's
 * IsChecked changes, the callback pushes a definite value down to the item's children and then
 * recomputes the parent from all of its children. Each write raises the callback again on the item
 * written, so a change ripples down to the leaves and up to the root. WPF calls it only on a real
 * change, which ends the ripple.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows;
using AzureScanner.CommonLibraries.Generics;
using OfficeRecoveryUIComponent.Common;

namespace OfficeRecoveryUIComponent.Classes.Tree_FolderView
{
    class Tree_ItemHelper : DependencyObject
    {
        private static string s_IsCheckedString = "IsChecked";
        private static string s_ScanParentString = "ScanParent";
        /// <summary>
        /// The default is false, so an item that was never set reads as unchecked, and null stands
        /// for the mixed state.
        /// </summary>
        public static readonly DependencyProperty IsCheckedProperty =
           DependencyProperty.RegisterAttached(s_IsCheckedString, typeof(bool?), typeof(Tree_ItemHelper), new PropertyMetadata(false, OnIsCheckedPropertyChanged));
        /// <summary>
        /// There is no change callback, so linking a parent recomputes nothing until some IsChecked
        /// changes.
        /// </summary>
        public static readonly DependencyProperty ScanParentProperty =
           DependencyProperty.RegisterAttached(s_ScanParentString, typeof(object), typeof(Tree_ItemHelper));
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void OnIsCheckedPropertyChanged(DependencyObject p_dependencyObject, DependencyPropertyChangedEventArgs p_PropertyArgs)
        {
            try
            {
                IParentNode<object> dataItem = p_dependencyObject as IParentNode<object>;
                // A null (mixed) value is not pushed down, so the children keep their own states
                // when an item turns mixed from below.
                if (dataItem != null && p_PropertyArgs.NewValue != null)
                {
                    foreach (object item in dataItem.GetChildrenNodes())
                    {
                        SetIsChecked((DependencyObject)item, p_PropertyArgs.NewValue as bool?);
                    }
                }
                if (p_dependencyObject != null)
                {
                    // The same parent is read twice: as a node to count its children, and as a
                    // DependencyObject to write its state.
                    IParentNode<object> objParent = GetParent(p_dependencyObject) as IParentNode<object>;
                    DependencyObject scanParent = GetParent(p_dependencyObject) as DependencyObject;
                    // A mixed (null) child makes the parent mixed too, whatever its siblings are.
                    // No parent gives 0, 0 and 0.
                    int nTotalChecked = objParent?.GetChildrenNodes()?.Where(x => GetIsChecked(x as DependencyObject) == true).Count() ?? 0;
                    int nTotalUnChecked = objParent?.GetChildrenNodes()?.Where(x => GetIsChecked(x as DependencyObject) == false).Count() ?? 0;
                    int nTotalMixed = objParent?.GetChildrenNodes()?.Where(x => GetIsChecked(x as DependencyObject) == null).Count() ?? 0;
                    // Example: children true, true and false give 2 checked and 1 unchecked, so
                    // the parent becomes null. Children true and true make the parent true, and
                    // all false make it false.
                    if ((nTotalChecked > 0 && nTotalUnChecked > 0) || nTotalMixed > 0)
                    {
                        SetIsChecked(scanParent, null);
                    }
                    else if (nTotalChecked > 0)
                    {
                        SetIsChecked(scanParent, true);
                    }
                    else
                    {
                        SetIsChecked(scanParent, false);
                    }
                }

            }
            catch (Exception eX)
            {
                // Errors are logged and swallowed, so they don't leave the property-changed
                // callback.
                LogFile.Error(eX.Message);
                LogFile.Error(eX.StackTrace);
            }
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetIsChecked(DependencyObject p_dependencyObject, bool? p_IsChecked)
        {
            // A null target, such as the parent of a root item, makes this a no-op.
            p_dependencyObject?.SetValue(IsCheckedProperty, p_IsChecked);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool? GetIsChecked(DependencyObject p_dependencyObject)
        {
            // A null object reads as null, the same value as the mixed state.
            return (bool?)p_dependencyObject?.GetValue(IsCheckedProperty);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static void SetParent(DependencyObject p_DependencyObject, object p_objParent)
        {
            p_DependencyObject?.SetValue(ScanParentProperty, p_objParent);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public static object GetParent(DependencyObject p_DependencyObject)
        {
            return p_DependencyObject?.GetValue(ScanParentProperty);
        }
    }

}
