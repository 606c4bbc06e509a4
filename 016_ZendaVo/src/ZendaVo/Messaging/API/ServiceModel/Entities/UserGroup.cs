/*
 * Holds a group's name and type as plain strings, with no logic or defaults.
 */
using System;
using System.Runtime.InteropServices;
 
namespace ZendaVo.Messaging.API.ServiceModel.Entities {
	[ComVisible(false)]
	public class UserGroup {
		public virtual string Name { get; set; }

		public virtual string Type { get; set; }

		public UserGroup() {
		}
	}
}
