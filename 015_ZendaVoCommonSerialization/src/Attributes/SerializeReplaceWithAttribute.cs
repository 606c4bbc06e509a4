using System;

namespace ZendaVo.Common.Serialization.Attributes
{
	/// <summary>
	/// Attribute used to label properties that will 
	/// be replaced with a static value on serialization
	/// </summary>
	public class SerializeReplaceWithAttribute : Attribute
	{
		/// <summary>
		/// Attribute used to label properties that will 
		/// be replaced with a static value on serialization
		/// </summary>
		/// <param name="replaceWith"></param>
		public SerializeReplaceWithAttribute(object replaceWith)
		{
			// This one object is written for every instance of the marked member. It is the same
			// reference each time, so mutating it changes all later output.
			this.replaceWith = replaceWith;
		}

		/// <summary>
		/// Gets the object that will 
		/// replace the property.
		/// </summary>
		/// <returns></returns>
		public object GetReplacement()
		{
			return replaceWith;
		}

		#region "Private Fields"
		private object replaceWith;
		#endregion
	}
}
