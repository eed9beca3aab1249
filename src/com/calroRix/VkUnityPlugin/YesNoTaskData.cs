/*
 * Settable holder for a message, yes and no actions, and an untyped data array; all start null.
 */
using System;
using UnityEngine;

namespace com.calroRix.VkUnityPlugin
{
	public class YesNoTaskData{
		public YesNoTaskData() {}
		public Action OnYesButton { get; set; }
		public Action OnNoButton { get; set; }
		public string Message { get; set; }
		public object [] CustomData { get; set; }
	}
}
