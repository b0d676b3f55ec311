/*
 * Keeps the district list and the selected district as static state. RefreshDistrictList posts to
 * DistrictListUri with 8 s timeouts. On failure the callback sends the request again. On success
 * it parses the JSON list, removes the DisId 0 entry and picks CurDistrict using the id that
 * SaveCurDisId stored. The stored handler then gets true, or false with a message if parsing or
 * selection throws.
 */
using System;
using System.Collections.Generic;
using BestHTTP;
using LitJson;
using UnityEngine;
using UnityEngine.UI;

namespace IxdeZo.Data
{
    public static class DistrictManager
    {
        //当前选中大区
        public static DistrictData CurDistrict;
        //大区列表
        public static List<DistrictData> DistrictList = new List<DistrictData>();
        //本地缓存的大区id
        public static int LocalCachedDisId;
        //大区列表地址
        public static string DistrictListUri = "https://districts.example/district/get-district-list";

        /// <summary>
        /// Only the latest handler is kept, and the retry path passes it back into
        /// RefreshDistrictList.
        /// </summary>
        private static Action<bool, string> onRefreshComplete;

        public static void SaveCurDisId()
        {
            // CurDistrict must be set. The id is written under CachedDisId, which the refresh
            // callback reads back.
            PlayerPrefs.SetInt("CachedDisId", CurDistrict.DisId);
            PlayerPrefs.Save();
        }

        public static void RefreshDistrictList(Action<bool, string> onComplete)
        {
            onRefreshComplete = onComplete;
            var request = new HTTPRequest(new Uri(DistrictListUri));
            request.MethodType = HTTPMethods.Post;
            request.Timeout = new TimeSpan(0, 0, 8);
            request.ConnectTimeout = new TimeSpan(0, 0, 8);
            request.Send();
            request.Callback = RefreshListCallBack;
        }

        static void RefreshListCallBack(HTTPRequest originalRequest, HTTPResponse response)
        {
            if (response == null || response.IsSuccess == false || response.StatusCode != 200)
            {
                Debug.Log("download district list fail : retrying");
                // A null, unsuccessful or non-200 response sends a new request at once, so the
                // handler is not called for network errors.
                RefreshDistrictList(onRefreshComplete);
                return;
            }
            Debug.Log("finish downloading district list");
            string resultStr = response.DataAsText;

            try
            {
                // Defaults to 1 when no id has been saved yet.
                LocalCachedDisId = PlayerPrefs.GetInt("CachedDisId", 1);
                DistrictList = JsonHelper.JsonToClasses<DistrictData>(resultStr);
                // Find returns the first match, so only one DisId 0 entry is removed.
                var needRemoveData = DistrictList.Find(d => d.DisId == 0);
                if (needRemoveData != null)
                {
                    DistrictList.Remove(needRemoveData);
                }
                var localData = DistrictList.Find(d => d.DisId == LocalCachedDisId);
                var disAvailable = DistrictList.Find(d => d.DisState != DistrictState.Close);
                // Example: if cached id 3 is Close and district 1 is open, CurDistrict becomes
                // district 1. If every district is Close, the cached one is kept. If the cached id
                // is not in the list, localData is null and the catch reports failure.
                if (localData.DisState == DistrictState.Close && disAvailable != null)
                {
                    CurDistrict = disAvailable;
                }
                else
                {
                    CurDistrict = localData;
                }
                if (onRefreshComplete != null)
                {
                    onRefreshComplete(true, null);
                }
            }
            catch (Exception e)
            {
                if (onRefreshComplete != null)
                {
                    onRefreshComplete(false, "获取服务器列表失败");
                }
            }
        }
    }
}
