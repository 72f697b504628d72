/*
 * Request event for posting a link to the wall; its fields are passed unchanged to
 * IFacebookService.PostToWall.
 */
using robotlegs.bender.extensions.eventDispatcher.impl;

namespace fenlaro.extensions.facebook.api
{
	public class FacebookPostEvent : Event
	{
		public enum Type
		{
			POST
		}
		
		public string link;
		public string linkName;
		public string linkCaption;
		public string linkDescription;
		public string picture;
		
		/// <summary>
		/// All fields default to empty strings, so callers set only those they need.
		/// </summary>
		public FacebookPostEvent (Type type, string link = "", string linkName = "", string linkCaption = "", string linkDescription = "", string picture = "") : base (type)
		{
			this.link = link;
			this.linkName = linkName;
			this.linkCaption = linkCaption;
			this.linkDescription = linkDescription;
			this.picture = picture;
		}
	}
}
