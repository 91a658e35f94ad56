using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows.Forms;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace AuditaNET.Tests
{
    /// <summary>
    /// Notes each form as it joins Application.OpenForms (a screen that closes in its Load is gone
    /// before any timer could see it), from its creation until it is disposed.
    /// </summary>
    internal sealed class OpenedForms : ArrayList, IDisposable
    {
        private static readonly FieldInfo List = typeof(ReadOnlyCollectionBase).GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Single(f => f.FieldType == typeof(ArrayList));

        public readonly List<Form> Forms = new List<Form>();

        public OpenedForms() : base(Application.OpenForms)
        {
            List.SetValue(Application.OpenForms, this);
        }

        public override int Add(object Value)
        {
            if (!Forms.Contains(Value)) Forms.Add((Form)Value);
            return base.Add(Value);
        }

        public void Dispose()
        {
            List.SetValue(Application.OpenForms, new ArrayList(this));
        }
    }

    /// <summary>
    /// What the screen tests read of an open form: whether its loading thread still runs, and the
    /// text of a message box.
    /// </summary>
    internal static class Screens
    {
        /// <summary>
        /// Before any test opens a form, moves the pointer into the screen's corner: Xvfb starts it
        /// in the middle, where the wait form shows on a thread of its own, and Mono's hover timer,
        /// which all screen threads share, then now and then breaks between the two threads.
        /// </summary>
        [ModuleInitializer]
        internal static void PointerAside()
        {
            Rectangle Bounds = Screen.PrimaryScreen.Bounds;
            Cursor.Position = new Point(Bounds.Right - 1, Bounds.Bottom - 1);
        }

        /// <summary>
        /// Whether the form's loading thread (its CallBack) is still running.
        /// </summary>
        public static bool Loading(Form Form)
        {
            FieldInfo field = Form.GetType().GetField("CallBack", BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.Instance);
            Thread thread = (field?.GetValue(Form) as CLS_BackgroundCallBack)?.ThreadToRun;
            return thread != null && thread.IsAlive;
        }

        /// <summary>
        /// The text of a message box (null for any other form).
        /// </summary>
        public static object Message(Form Form)
        {
            return Form.GetType().GetField("msgbox_text", BindingFlags.NonPublic | BindingFlags.Instance)?.GetValue(Form);
        }
    }
}

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// The compiler's mark of a module initializer, which .NET Framework 4.8 does not hold.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    internal sealed class ModuleInitializerAttribute : Attribute
    {
    }
}
