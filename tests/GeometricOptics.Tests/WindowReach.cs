using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using MoveGraphLibrary;

namespace GeometricOptics.Tests
{
    // Reaching the private members of a window (in its own class or one it derives from, as Form_Lens_Single)
    // and driving it by its own handlers: menu commands and mouse events
    static class WindowReach
    {
        /// <summary>
        /// DeclaredOnly searches one class at a time; the loops below climb to base classes
        /// themselves, since a base's private members are not reached through the derived type.
        /// </summary>
        const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance | BindingFlags.DeclaredOnly;

        public static T Field<T> (object obj, string name)
        {
            Type type = obj.GetType ();
            while (type.GetField (name, Private) == null) type = type.BaseType;
            return ((T) type.GetField (name, Private).GetValue (obj));
        }
        /// <summary>
        /// Public properties only.
        /// </summary>
        public static object Prop (object obj, string name) { return (obj.GetType ().GetProperty (name).GetValue (obj)); }
        // a private method or handler, called with these arguments (a handler's: sender, e)
        public static void Call (object obj, string method, params object [] args)
        {
            // Overloads are chosen by the arguments' runtime types, so no argument may be null.
            Type [] types = args.Select (arg => arg.GetType ()).ToArray ();
            Type type = obj.GetType ();
            while (type.GetMethod (method, Private, null, types, null) == null) type = type.BaseType;
            type.GetMethod (method, Private, null, types, null).Invoke (obj, args);
        }
        // a menu command's handler, as its item calls it
        public static void Click (Form form, string handler) { Call (form, handler, form, EventArgs.Empty); }
        static void Mouse (Form form, string handler, PointF pt, MouseButtons button)
        {
            Point ptMouse = Point.Round (pt);
            // One click, no wheel delta; the point is rounded to whole pixels.
            Call (form, handler, form, new MouseEventArgs (button, 1, ptMouse.X, ptMouse.Y, 0));
        }
        // a left press and release at the point
        public static void Click (Form form, PointF pt)
        {
            Mouse (form, "OnMouseDown", pt, MouseButtons.Left);
            Mouse (form, "OnMouseUp", pt, MouseButtons.Left);
        }
        // a drag in one step; checkBetween looks at the window before the button is released
        public static void Drag (Form form, PointF ptFrom, PointF ptTo, MouseButtons button = MouseButtons.Left, Action checkBetween = null)
        {
            Mouse (form, "OnMouseDown", ptFrom, button);
            // A single move event, so only start and end are seen.
            Mouse (form, "OnMouseMove", ptTo, button);
            checkBetween?.Invoke ();
            Mouse (form, "OnMouseUp", ptTo, button);
        }
        public static List<string []> Rows (ListView_GR list) { return (Field<List<string []>> (list, "rows")); }
        // the window shown in its default view (its own menu command), whatever an earlier test saved
        public static Form Open (Type type)
        {
            Form form = (Form) Activator.CreateInstance (type);
            form.Show ();
            // The default view command resets whatever an earlier test saved.
            Click (form, "Click_miDefaultView");
            return (form);
        }
        public static T Open<T> () where T : Form { return ((T) Open (typeof (T))); }
    }
}
