/*
 * Unity component that survives scene loads, buffers JSON payloads pushed through CacheData, and
 * on a timer started by Init sends them to the server under a fixed event name. Each tick sends
 * only the most recently pushed payload, because the stack is popped once and then cleared.
 */
using LitJson;
using System.Collections.Generic;
using FensaVel;
using UnityEngine;

namespace IxdeZo
{
    public class CacheDataHandler : MonoBehaviour
    {
        public string EventName;
        public Stack<JsonData> CachedDatas = new Stack<JsonData>();
        private bool isInit;
        private float invokeTime;

        private JsonData nextDataToSend;

        public void Init(string eventName, float invokeDeltaTime)
        {
            EventName = eventName;
            isInit = true;
            invokeTime = invokeDeltaTime;
            // The first SendData runs one second after Init, then every invokeDeltaTime seconds.
            InvokeRepeating("SendData", 1,invokeTime);
        }

        public void CacheData(JsonData data)
        {
            CachedDatas.Push(data);
        }

        public void ClearCachedData()
        {
            CachedDatas.Clear();
        }

        private void Awake()
        {
            DontDestroyOnLoad(gameObject);
        }

        private void SendData()
        {
            // While the game has not started, buffered data is dropped instead of sent.
            if (GameManager.IsGameStart == false)
            {
                ClearCachedData();
            }
            if (CachedDatas.Count > 0)
            {
                nextDataToSend = CachedDatas.Pop();
                MonoSingleton<ServerManager>.Instance.SendImmediately(EventName, nextDataToSend);

                ClearCachedData();
            }
        }
    }
}
