using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using Thrift.Protocol;
using Thrift.Transport;

/// <summary>
/// Sends the game server's requests one at a time, in the order they were queued, on NetworkQueue's coroutines.
/// A request queued with QueueRequest holds the queue until its callback calls ProcessNextRequest; one sent
/// with SendRequest moves the queue on by itself. A fatal error shows the popup its code calls for: a request
/// that got no answer waits for the player's Retry and is sent again, any other error reaches the callback too.
/// </summary>
public class GameRequestQueue
{
	private Queue<GameServer.GameRequestParams> pending = new Queue<GameServer.GameRequestParams>();
	
	// The request at the head of the queue; it stays there after its answer until ProcessNextRequest.
	private GameServer.GameRequestParams current = null;
	
	private bool waitingForAnswer = false;
	
	public void QueueRequest(GameServer.GameRequestParams request)
	{
		pending.Enqueue(request);
		if(current == null) {
			ProcessNextRequest();
		}
	}
	
	/// <summary>
	/// Sends the struct of requestParams and passes the answer to cb, as the route's response type T.
	/// </summary>
	public void SendRequest<T>(GameServer.GameRequestParams requestParams, System.Action<ThriftProtocol.Error, T> cb) where T : TBase, new()
	{
		requestParams.answered = delegate(ThriftProtocol.Error err, byte[] payload) {
			T response = err == null ? GameServer.ReadResponse<T>(payload) : default(T);
			ProcessNextRequest();
			cb(err, response);
		};
		QueueRequest(requestParams);
	}
	
	/// <summary>
	/// Lets the next request go once the current one has its answer. Calling it again, or while a request is
	/// still waiting for its answer, changes nothing.
	/// </summary>
	public void ProcessNextRequest()
	{
		if(waitingForAnswer) {
			return;
		}
		current = null;
		if(pending.Count == 0) {
			return;
		}
		current = pending.Dequeue();
		Send(current);
	}
	
	private void Send(GameServer.GameRequestParams request)
	{
		waitingForAnswer = true;
		Singleton<NetworkQueue>.Instance.StartCoroutine(SendCoroutine(request));
	}
	
	private IEnumerator SendCoroutine(GameServer.GameRequestParams request)
	{
		int loadingId = LoadingPopupManager.Show(SceneRegistry.kDefaultSceneLoadingDelay, LoadingPopupManager.TalkingToServer);
		WWW www = new WWW(request.Url, request.Body, request.Headers);
		yield return www;
		LoadingPopupManager.Hide(loadingId);
		
		ThriftProtocol.Error error = null;
		byte[] payload = null;
		if(www.error != null) {
			error = NetworkError(www.error);
		} else {
			try {
				ThriftProtocol.GameResponse response = new ThriftProtocol.GameResponse();
				response.Read(new TCompactProtocol(new TStreamTransport(new MemoryStream(www.bytes), null)));
				TimeUtility.ServerTs = response.ServerTimeMs;
				error = response.Error;
				payload = response.Payload;
			} catch(System.Exception e) {
				error = NetworkError("Unreadable answer: " + e.Message);
			}
		}
		
		if(error != null) {
			Log.Warning("GameRequestQueue: {0} failed: {1} {2}", request.path, error.ErrorCode, error.ErrorString);
			if(request.FatalOnError) {
				if(error.ErrorCode == ThriftProtocol.ErrorCode.NetworkError) {
					// The request keeps the queue while the popup is up, and is sent again on Retry.
					PopupManager.Show(StandardPopupDataModel.NetworkError(delegate {
						Send(request);
					}));
					yield break;
				}
				PopupManager.Show(FatalErrorPopup(error));
			}
		}
		
		waitingForAnswer = false;
		request.answered(error, payload);
	}
	
	private static ThriftProtocol.Error NetworkError(string message)
	{
		ThriftProtocol.Error error = new ThriftProtocol.Error(ThriftProtocol.ErrorCode.NetworkError);
		error.ErrorString = message;
		return error;
	}
	
	/// <summary>
	/// Maintenance and a required binary update end the game; any other error means the client no longer
	/// agrees with the server (an outdated data model, a lost session, a refused request), and its OK
	/// connects again, which loads the session, the data model and the profile afresh.
	/// </summary>
	private static StandardPopupDataModel FatalErrorPopup(ThriftProtocol.Error error)
	{
		switch(error.ErrorCode) {
		case ThriftProtocol.ErrorCode.Maintenance:
			return StandardPopupDataModel.Maintenance(error.ErrorString);
		case ThriftProtocol.ErrorCode.BinaryUpdate:
			return StandardPopupDataModel.BinaryUpdateRequired(new StandardPopupDataModel.BinaryUpdateRequiredConfig(
				I18N.text("Update Required"), error.ErrorString, I18N.text("OK"), error.BinaryUpdateParams != null ? error.BinaryUpdateParams.UpdateUrl : string.Empty));
		default:
			return StandardPopupDataModel.OutOfSync(error.ErrorString, delegate {
				SessionManager sessionManager = Singleton<SessionManager>.Instance;
				sessionManager.StartCoroutine(sessionManager.Connect());
			});
		}
	}
}
