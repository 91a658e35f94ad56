using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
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
