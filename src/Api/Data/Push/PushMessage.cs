/*
 * Push message with a type code and JSON content, which GetData parses into a requested type.
 */
using SelvaTec.Common;
using System;
using UnityEngine;

namespace SelvaTec.Api.Data.Push
{
	[Serializable]
	public class PushMessage
	{
		public MESSAGE_TYPE messageType;
		public string content;

		public T GetData<T>()
		{
			T ret;
			ret = default(T);

			// Null or empty content yields default(T), which is null for class types.
			if (content != null && !string.Empty.Equals(content))
			{
				ret = JsonUtility.FromJson<T>(content);
			}
			
			return ret;
		}

		public enum MESSAGE_TYPE
		{
			NONE = 0,
			LETTER = 100,
			MESSAGE = 200,
		}
	}
}
