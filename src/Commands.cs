/*
 * Builds, at run time, a subclass of CommandAdapter for a class C, with one ICommand property for
 * each public method of C marked with UiCommandAttribute. CodeGen supplies the single dynamic
 * module shared by every generated type. The static constructor of CommandAdapterFactory<C> emits
 * that type once per C. Create then makes an instance and fills each property with a SimpleCommand
 * that calls the method on the given sender. It also adds each command to the adapter's _commands
 * list. Each run is wrapped in the adapter's DoBeforeCommand and DoAfterCommand calls.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Reflection.Emit;
using System.Windows.Input;

namespace BatchTool
{
    /// <summary>
    /// Marks a public method as a command; lookups pass inherit=true, so the mark is also found
    /// through inheritance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class UiCommandAttribute : Attribute
    {
    }

    internal static class CodeGen
    {
        public static readonly AssemblyName AssemblyName;
        public static readonly AssemblyBuilder Assembly;
        public static readonly ModuleBuilder Module;

        /// <summary>
        /// Defines one run-only dynamic assembly and module; AssemblyBuilderAccess.Run lets the
        /// generated types execute but not be saved.
        /// </summary>
        static CodeGen()
        {
            //very, very, very basic dynamic assembly generation :)
            AssemblyName = new AssemblyName("{F92A88EB-5131-4447-A409-B0CF97894AE2}");
            Assembly = AppDomain.CurrentDomain.DefineDynamicAssembly(AssemblyName, AssemblyBuilderAccess.Run);
            Module = Assembly.DefineDynamicModule("{FE71E98C-1DB2-41ec-AFAB-3AB15701E5A0}");
        }
    }

    /// <summary>
    /// Passed to DoBeforeCommand and DoAfterCommand; Command carries only the Name of the method
    /// being run.
    /// </summary>
    public class CommandEventArgs : EventArgs
    {
        private CommandAdapter _adapter;

        private CommandInfo _command;

        public CommandAdapter Adapter
        {
            get { return _adapter; }
        }

        public CommandInfo Command
        {
            get { return _command; }
        }

        public CommandEventArgs(CommandAdapter adapter, CommandInfo command)
        {
            _adapter = adapter;
            _command = command;
        }
    }

    /// <summary>
    /// An ICommand over two delegates; with no predicate, CanExecute returns true for every
    /// parameter.
    /// </summary>
    public class SimpleCommand : ICommand
    {
        private readonly Action<object> _execute;
        private readonly Predicate<object> _canExecute;

        [DebuggerStepThrough]
        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute(parameter);
        }

        public event EventHandler CanExecuteChanged;
        /// <summary>
        /// CanExecute is not re-checked on its own; code that changes the predicate's outcome calls
        /// this so subscribers query again.
        /// </summary>
        public void RaiseCanExecuteChanged()
        {
            if (CanExecuteChanged != null)
                CanExecuteChanged(this, new EventArgs());
        }


        public void Execute(object parameter)
        {
            _execute(parameter);
        }

        public SimpleCommand(Action<object> execute)
            : this(execute, null)
        {
        }

        public SimpleCommand(Action<object> execute, Predicate<object> canExecute)
        {
            // Only execute is required; a null canExecute means the command is always enabled.
            if (execute == null)
            {
                throw new ArgumentNullException("execute");
            }
            _execute = execute;
            _canExecute = canExecute;
        }
    }

    internal static class CommandAdapterFactory<C> where C : class
    {
        /// <summary>
        /// Static fields of a generic class exist once per closed type, so each C gets its own
        /// generated type.
        /// </summary>
        private static readonly Type _type;

        [DebuggerHidden]
        public static object Create(object sender)
        {
            // The generated type declares no constructor, so TypeBuilder supplies a default one
            // that calls CommandAdapter's parameterless constructor.
            var con = _type.GetConstructor(Type.EmptyTypes);
            var inst = (CommandAdapter)con.Invoke(new object[] { });

            Type thisType = typeof(C);
            var methodInfos = thisType.GetMethods();
            foreach (var methodInfo in methodInfos)
            {
                var attribs = methodInfo.GetCustomAttributes(typeof(UiCommandAttribute), true);

                if (!(attribs == null || attribs.Length == 0))
                {
                    var methodName = methodInfo.Name;
                    // The predicate method is found by name alone: a command Save is paired with
                    // any public method CanSave. CanSave is then called with no arguments, and its
                    // result is cast to bool, so it must take no parameters and return bool.
                    string canDoMethodName = "Can" + methodInfo.Name;
                    bool hasMethod = methodInfos.Where(method => method.Name == canDoMethodName).FirstOrDefault() != null;

                    SimpleCommand simpleCommand = new SimpleCommand(
                        x =>
                        {
                            // inst and methodName are captured by the closure, so every execution
                            // builds fresh event args for the same adapter.
                            var ev = new CommandEventArgs(inst, new CommandInfo() { Name = methodName });
                            inst.DoBeforeCommand(ev);
                            try
                            {
                                // Only methods with zero or one parameter are invoked; the single
                                // parameter receives the command parameter. An exception is shown,
                                // and DoAfterCommand runs in every case.
                                var args = thisType.GetMethod(methodName).GetParameters();
                                if (args.Length == 0)
                                    thisType.InvokeMember(methodName, BindingFlags.InvokeMethod, null, sender, new object[] { });
                                else if (args.Length == 1)
                                    thisType.InvokeMember(methodName, BindingFlags.InvokeMethod, null, sender, new[] { x });
                            }
                            catch (Exception ex)
                            {
                                showError(ex);
                            }
                            finally
                            {
                                inst.DoAfterCommand(ev);
                            }
                        },
                        hasMethod ? new Predicate<object>(x => (bool)thisType.InvokeMember(canDoMethodName, BindingFlags.InvokeMethod, null, sender, new object[] { })) : null
                    );

                    // Sets the generated property whose name equals the method name, so the
                    // property and the method always share a name.
                    _type.InvokeMember(methodInfo.Name, BindingFlags.SetProperty, null, inst, new object[] { simpleCommand });
                    // Every wired command is also kept in the adapter's list, for code that must
                    // reach all commands at once.
                    inst._commands.Add(simpleCommand);
                }
            }

            return inst;
        }

        /// <summary>
        /// Shows why a command failed: the method's own exception, not the reflection wrapper.
        /// </summary>
        private static void showError(Exception ex)
        {
            System.Windows.MessageBox.Show((ex.InnerException ?? ex).Message);
        }

        /// <summary>
        /// Runs once for each C, before the first call to Create, and emits the adapter type for
        /// that C.
        /// </summary>
        static CommandAdapterFactory()
        {
            try
            {
                // The type is named after C's simple name plus a suffix, is not public, and
                // derives from CommandAdapter.
                var tb = CodeGen.Module.DefineType(typeof(C).Name + "*Commands", TypeAttributes.NotPublic, typeof(CommandAdapter));

                var methods = typeof(C).GetMethods();
                foreach (var methodInfo in methods)
                {
                    var attribs = methodInfo.GetCustomAttributes(typeof(UiCommandAttribute), true);
                    if (!(attribs == null || attribs.Length == 0))
                    {
                        // Each command property is backed by a private ICommand field named "_"
                        // plus the method name.
                        var field = tb.DefineField("_" + methodInfo.Name, typeof(ICommand),
                                                   FieldAttributes.Private);

                        var getMethodBuilder = tb.DefineMethod("get_" + methodInfo.Name, MethodAttributes.Public,
                                                     typeof(ICommand), Type.EmptyTypes);

                        var getGen = getMethodBuilder.GetILGenerator();
                        // Getter body: it loads this, reads the backing field and returns it.
                        getGen.Emit(OpCodes.Ldarg_0);
                        getGen.Emit(OpCodes.Ldfld, field);
                        getGen.Emit(OpCodes.Ret);


                        var setMethodBuilder = tb.DefineMethod("set_" + methodInfo.Name,
                                                     MethodAttributes.Public |
                                                     MethodAttributes.SpecialName |
                                                     MethodAttributes.HideBySig, typeof(void),
                                                     new[] { typeof(ICommand) });

                        var setGen = setMethodBuilder.GetILGenerator();
                        // Setter body: it loads this and the incoming value, then stores the value
                        // into the backing field.
                        setGen.Emit(OpCodes.Ldarg_0);
                        setGen.Emit(OpCodes.Ldarg_1);
                        setGen.Emit(OpCodes.Stfld, field);
                        setGen.Emit(OpCodes.Ret);

                        // The getter and setter are bound to a property named exactly as the
                        // method, which the SetProperty call in Create depends on.
                        var pb = tb.DefineProperty(methodInfo.Name, PropertyAttributes.None, typeof(ICommand), Type.EmptyTypes);
                        pb.SetGetMethod(getMethodBuilder);
                        pb.SetSetMethod(setMethodBuilder);
                    }

                }
                // A type builder can't be instantiated, so CreateType must finish the type before
                // Create uses _type.
                _type = tb.CreateType();
            }
            catch (Exception)
            {
            }
        }
    }
}
