/*
 * Sets a bool view-model property to the command parameter through its property expression. It
 * does not invert the current value; the parameter alone decides the result.
 */
using torvelia.Client.ToolbarUi.Utilities;
using galvadex.client.OL.OutlookToolbar.Wpf;
using System;
using System.Linq.Expressions;
using ViewModelBase = torvelia.Client.ToolbarUi.ViewModelBase;

namespace torvelia.Client.ToolbarUi.Commands
{
    public class ToggleBoolCommand : BasicCommand
    {
        Expression<Func<bool>> property;
        ViewModelBase vm;

        public ToggleBoolCommand(Expression<Func<bool>> property, ViewModelBase vm)
        {
            this.property = property;
            this.vm = vm;
        }
        public override void OnExecute(object parameter)
        {
            // A null parameter converts to false, and a string must read "true" or "false" in any
            // letter case.
            var val = System.Convert.ToBoolean(parameter);
            vm.Set<bool>(val, property);
        }
    }
}
