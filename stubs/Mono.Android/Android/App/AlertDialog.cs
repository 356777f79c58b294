// Stand-in for Android: android.app.AlertDialog: title, message, a custom view and buttons that run their handler and dismiss.
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.App
{
    public class AlertDialog : Dialog
    {
        /// <summary>
        /// Private here, so only Builder can create one. Android's AlertDialog constructors are
        /// protected, so subclasses can call them.
        /// </summary>
        AlertDialog(Context context) : base(context) { }

        public class Builder : Java.Lang.Object
        {
            readonly Context context;
            readonly List<(int Which, string Text, EventHandler<DialogClickEventArgs> Handler)> buttons = new List<(int, string, EventHandler<DialogClickEventArgs>)>();
            string title, message;
            View view;
            bool cancelable = true;

            public Builder(Context context) { this.context = context; }

            public virtual Builder SetTitle(string title) { this.title = title; return this; }
            public virtual Builder SetMessage(string message) { this.message = message; return this; }
            public virtual Builder SetView(View view) { this.view = view; return this; }
            public virtual Builder SetCancelable(bool cancelable) { this.cancelable = cancelable; return this; }
            public virtual Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((-1, text, handler)); return this; }
            public virtual Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler) { buttons.Add((-2, text, handler)); return this; }

            public virtual AlertDialog Create()
            {
                var dialog = new AlertDialog(context);
                dialog.SetTitle(title);
                dialog.SetCancelable(cancelable);
                var content = new LinearLayout(context) { Orientation = Orientation.Vertical };
                if (message != null) content.AddView(new TextView(context) { Text = message });
                if (view != null) content.AddView(view);
                var bar = new LinearLayout(context);
                foreach (var b in buttons.OrderBy(b => b.Which))
                {
                    var button = new Button(context) { Text = b.Text };
                    button.Click += (s, e) => { b.Handler?.Invoke(dialog, new DialogClickEventArgs(b.Which)); dialog.Dismiss(); };
                    bar.AddView(button);
                }
                content.AddView(bar);
                dialog.SetContentView(content);
                return dialog;
            }

            public virtual AlertDialog Show()
            {
                AlertDialog dialog = Create();
                dialog.Show();
                return dialog;
            }
        }
    }
}
