/*
 * Turns LOGIN and LOGOUT request events into IFacebookService Login and Logout calls; other
 * FacebookEvent types reaching it do nothing.
 */
using System;
using fenlaro.extensions.facebook.api;
using robotlegs.bender.extensions.commandCenter.api;
using UnityEngine;

namespace fenlaro.extensions.facebook.impl
{
	public class FacebookCommand : ICommand
	{
		public FacebookCommand()
		{
		}
		
		[Inject]
		public FacebookEvent evt { get; set; }
		
		[Inject]
		public IFacebookService service { get; set; }
		
		public void Execute ()
		{
			// Only LOGIN and LOGOUT are mapped to this command in FacebookExtension.
			switch((FacebookEvent.Type)evt.type) {
			case FacebookEvent.Type.LOGIN:
				Debug.Log("Command Login");
				service.Login();
				break;
			case FacebookEvent.Type.LOGOUT:
				Debug.Log("Command Logout");
				service.Logout();
				break;
			}
		}
	}
}
