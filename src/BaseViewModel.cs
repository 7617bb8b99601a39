/*
 * Base class for view models that raises property-change notifications and holds a list of
 * additional parameters. It also builds a command adapter on first access.
 */
using BatchTool.AdditionalParametersProvider;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Documents;

namespace BatchTool
{
	public class BaseViewModel : INotifyPropertyChanged, IAdditionalParametersProvider
	{
		private CommandAdapter _commands;
		public CommandAdapter Commands
		{
			get
			{
				if (_commands == null)
				{
					// Closes CommandAdapterFactory over the runtime subclass type rather than
					// BaseViewModel. Its static Create method is then invoked once with this
					// instance, and the result is cached.
					Type genericType = typeof(CommandAdapterFactory<>).MakeGenericType(GetType());

					_commands = (CommandAdapter)(genericType.GetMember("Create").FirstOrDefault() as MethodInfo).Invoke(null, new object[] { this });
				}

				return _commands;
			}
		}

		public event PropertyChangedEventHandler PropertyChanged;

		protected void OnPropertyChanged(string propertyName)
		{
			if (PropertyChanged != null)
			{
				PropertyChanged.Invoke(this, new PropertyChangedEventArgs(propertyName));
			}
		}

		private List<AdditionalParameter> _AdditionalParameters = new List<AdditionalParameter>();
		public List<AdditionalParameter> AdditionalParameters
		{
			get
			{
				return _AdditionalParameters;
			}
			set
			{
				_AdditionalParameters = value;
			}
		}
	}
}
