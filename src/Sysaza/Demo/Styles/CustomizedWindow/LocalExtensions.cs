using System;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;



namespace Sysaza.Demo.Styles.CustomizedWindow
{
  internal static class LocalExtensions
  {
    #region child dependency object

    /// <summary>
    /// Performe action over window given as child dependency object.
    /// </summary>
    /// <param name="childDependencyObject">child dependency object</param>
    /// <param name="action">action which try perform over window</param>
    public static void ForWindowFromChild(this object childDependencyObject, Action<Window> action)
    {
      // get first window parent
      DependencyObject dependencyObject = childDependencyObject as DependencyObject;
      // The start object itself is never tested; the search begins at its visual parent and stops
      // at the first Window found.
      while (dependencyObject != null)
      {
        dependencyObject = VisualTreeHelper.GetParent(dependencyObject);

        if (dependencyObject is Window)
        {
          action.Invoke(dependencyObject as Window);
          break;
        }
      }
    }

    #endregion

    #region template framework element

    /// <summary>
    /// Performe action over window given as template framework element.
    /// </summary>
    /// <param name="templateFrameworkElement">template framework element</param>
    /// <param name="action">action which try perform over window</param>
    public static void ForWindowFromTemplate(this object templateFrameworkElement, Action<Window> action)
    {
      // The cast throws if the argument is not a FrameworkElement; a templated parent that is not
      // a Window makes this do nothing.
      Window window = ((FrameworkElement)templateFrameworkElement).TemplatedParent as Window;
      if (window != null)
        action.Invoke(window);
    }

    #endregion

    #region windows handle

    public static IntPtr GetWindowHandle(this Window window)
    {
      WindowInteropHelper windowInteropHelper = new WindowInteropHelper(window);
      // Handle is zero until the window's native window has been created.
      return windowInteropHelper.Handle;
    }

    #endregion
  }
}
