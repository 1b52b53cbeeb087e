/*
 * Wraps a server response. Init must run before GetData: when encrypt is set, it replaces data
 * with its decoded form through Util.DataDecode. GetData then parses data as JSON into the
 * requested type. SetDisconnected marks a result locally as a lost session.
 */
using System;
using SelvaTec.Common;
using UnityEngine;

namespace SelvaTec.Api.Data
{
	public class ResultData
	{
		public RESULT_STATE resultState;
		public bool encrypt;
		public string data;
		public string message;
		public string bannMessage;

		/// <summary>
		/// encrypt가 false인 경우는 성공
		/// encrypt가 true인 경우 data를 복호화 할 수 있으면 성공
		/// </summary>
		private bool isSuccess;

		/// <summary>
		/// Returns true when encrypt is false. Otherwise it returns true only if decoding throws no
		/// exception.
		/// </summary>
		public bool Init()
		{
			bool ret = true;

			if (encrypt)
			{
				ret = ParsingMessage();
			}

			return ret;
		}

		/// <summary>
		/// 리턴값을 복호화 하여 메세지를 파싱한다.
		/// </summary>
		private bool ParsingMessage()
		{
			bool ret = true;

			if (encrypt)
			{
				try
				{
					data = Util.DataDecode(data);
				}
				catch (Exception)
				{
					// A decoding exception leaves data unassigned and reports failure instead of
					// throwing.
					ret = false;
				}
			}

			return ret;
		}

		/// <summary>
		/// Parses data as it stands, so an encrypted result must pass through Init first.
		/// </summary>
		public T GetData<T>()
		{
			return JsonUtility.FromJson<T>(data);
		}

		/// <summary>
		/// 결과 타입
		/// </summary>
		public RESULT_STATE ResultState
		{
			get
			{
				return resultState;
			}
		}

		public void SetDisconnected(string result)
		{
			resultState = RESULT_STATE.DISCONNECTED;
			message = result;
		}

		public enum RESULT_STATE
		{
			/// <summary>
			/// 초기화
			/// </summary>
			NONE = 0,

			/// <summary>
			/// 정상 성사
			/// </summary>
			SUCCESS = 100,

			/// <summary>
			/// 실패. 인터넷이 연결되어 있지 않음
			/// </summary>
			FAIL = 200,

			/// <summary>
			/// 정상적인 요청이 아님.
			/// </summary>
			CUSTOM = 300,

			/// <summary>
			/// 현재 서버 다운됨.
			/// </summary>
			SERVER_DOWN = 400,

			/// <summary>
			/// 차단 회원
			/// </summary>
			BANNED = 500,

			/// <summary>
			/// 버전 정보가 맞지 않음
			/// </summary>
			VERSION = 600,

			/// <summary>
			/// 최초 가입자 인증
			/// </summary>
			AUTH = 700,

			/// <summary>
			/// 정상적이 접근이 아님.
			/// </summary>
			WRONG_ACCESS = 800,

			/// <summary>
			/// DB 에러.
			/// </summary>
			DB_ERROR = 900,

			/// <summary>
			/// 세션 끊김
			/// </summary>
			DISCONNECTED = 1000,

			/// <summary>
			/// 회원 정보가 없는 경우.
			/// </summary>
			NONE_MEMBER = 1100,

			/// <summary>
			/// 재접속 필요
			/// </summary>
			RE_CONNECT = 1200
		}
	}
}
