// Stand-in of the Unity engine: UnityEngine.Assertions (Assert and AssertionException).
using System;
using System.Collections.Generic;

namespace UnityEngine.Assertions
{
	public class AssertionException : Exception
	{
		readonly string m_UserMessage;

		public override string Message
		{
			get
			{
				string message = base.Message;
				if (m_UserMessage != null)
					message = m_UserMessage + "\n" + message;
				return message;
			}
		}
	}
}
