/*
 * Collects currency change logs into one shared set. AddLog turns each change into a PropertyLog
 * with before, used and after counts. The singleton keeps these logs together with the platform
 * and game id. Init empties the list but keeps those two values.
 */
using SelvaTec.Common;
using SelvaTec.Save;
using System;
using System.Collections.Generic;
using UnityEngine;
using SelvaTec.Service;

namespace SelvaTec.Api.Data
{
	[Serializable]
	public class PropertyLog
	{
		public string property_code;
		public int use_type;
		public long before_count;
		public long use_count;
		public long after_count;
		public string use_log;
	}

	[Serializable]
	public class PropertyLogSet
	{
		private static PropertyLogSet _instance;

		public string platform;
		public string game_id;
		public List<PropertyLog> datas;

		/// <summary>
		/// Platform and game id are read only once, at first access, so later changes to the game
		/// id are not reflected.
		/// </summary>
		private PropertyLogSet()
		{
			datas = new List<PropertyLog>();

			platform = Application.platform.ToString();
			game_id = GameServiceManager.Instance.GameID;
		}

		public static PropertyLogSet Instance
		{
			get
			{
				if (_instance == null)
				{
					_instance = new PropertyLogSet();
				}

				return _instance;
			}
		}

		public void Init()
		{
			datas.Clear();
		}

		public void AddLog(CommonData.PROPERTY_CODE code, bool isAdd, long beforeCount, long useCount, long afterCount, string content)
		{
			PropertyLog tempLog = new PropertyLog();
			tempLog.property_code = code.ToString();
			// 1 marks a gain and 2 a spend. For example, gaining 50 gold from 100 logs 100, 50 and
			// 150 with use_type 1.
			tempLog.use_type = (isAdd ? 1:2);
			tempLog.before_count = beforeCount;
			tempLog.use_count = useCount;
			tempLog.after_count = afterCount;
			tempLog.use_log = content;

			datas.Add(tempLog);
		}
	}
}
