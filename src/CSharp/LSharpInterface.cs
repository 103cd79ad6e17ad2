/*
 * Static entry points through which lifecycle, network, payment and scene events reach the game
 * logic. Init sets up settings, scene scripts, networking, services, events, UI and configs in
 * that order. Update, FixedUpdate and LateUpdate do nothing until Init has finished. Server bytes
 * are deserialized and dispatched through INetService. Link results, payment, exchange, asset-load
 * and quit notices become IClientEventManager events or hint messages. FunctionType type 0
 * finishes a scene switch by registering a LoadingWatch for the Loading scene or initializing the
 * matching scene manager.
 */
using UnityEngine;
using System;

namespace LSharpDLL
{
    public static class LSharpInterface 
    {
        /// <summary>
        /// Set only after the last Init step, so if any step throws, the per-frame hooks stay
        /// inert.
        /// </summary>
        static bool mInit = false;
        public static void Init()
        {
            DebugTool.LogWithTime("LSharpInterface->Start Init");
            IHelp.SetSettings();
            SceneScriptManager.Init();
            INetService.Init();
            ServiceManager.Init();
            IClientEventManager.Init();
            UIManager.Init();
            ConfigManager.Instance.Init();
			mInit = true;
            DebugTool.LogWithTime("LSharpInterface->End Init");
        }

        public static void AllLoaded()
        {
            SwitchLevel.LoadLevel("Login");
        }

        public static bool IsNetValid()
        {
            return CSharpInterface.IsValid();
        }

        public static void ReceiveS2C(byte[]buff, int startIndex, int len)
        {
            DebugTool.Log("LSharpReceiveS2C:" + len);
            INetMsgBaseS2C msg = INetMsgBaseS2C.DeserialFromServer(buff, 0, len);
            // Buffers the deserializer cannot turn into a message are dropped without dispatch.
            if (msg != null)
            {
                DebugTool.Log("DispatchMessage:" + msg.GetS2CMsgID());
                INetService.Service.DispatchMessage(msg);
            }
        }

        public static void OnLinkResult(int result)
        {
            // Only 0 counts as failure; any other value is treated as a successful connection.
            if (result == 0)
            {
                //cs call ls to link net, failure
                DebugTool.Log("connect server failure...");
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_NetConnectFail", null);
            }
            else
            {
                //cs call ls to link net, success
                DebugTool.Log("connect server success...");
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_NetConnectSuccess", null);
            }
        }

        /// <summary>
        /// Drives scene scripts and user info each frame; the network service is pumped in
        /// LateUpdate instead.
        /// </summary>
        public static void Update()
        {
			if (!mInit) { 
                return; 
            }
            SceneScriptManager.OnUpdate();
            DBUserInfoManager.Update();

        }

        public static void FixedUpdate() {
            if (!mInit)
            {
                return;
            }
            SceneScriptManager.OnFixedUpdate();
        }

        public static void PlayCallBack(string id)
        {
            // Payment results are dropped if the event dispatcher does not exist yet.
            if (IClientEventManager.ClientDispatcher != null)
            {
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_PayCallBack", id);
            }
        }

        //exchange callback
        public static void ExchangeCallBack(string id)
        {
            if (IClientEventManager.ClientDispatcher != null)
            {
                if (id == "-1")// exchange over count
                {
                    string hint = TextItemManager.getInstance().GetText("exchange_error");
                    MsgHintController.getInstance().Hint(hint);
                    return;
                }

                ChargeData data = null;
                // Only these two codes map to charge entries 2001 and 2002. Any other id gives no
                // reward and no hint.
                if (id == "dl10001")
                {
                    data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(2001);
                }
                else if (id == "dl10002")
                {
                    data = ConfigManager.Instance.ChargeConfigClass.GetChargeData(2002);
                }

                if (data != null)
                {
                    // items holds ';'-separated entries of "type,itemId,num", so "3,1001,2" parses
                    // to type 3, item 1001, count 2. A malformed entry makes int.Parse throw.
                    string[] itemArry = data.items.Split(';');
                    string itemText = string.Empty;
                    for (int i = 0; i < itemArry.Length; i++)
                    {
                        int type = int.Parse(itemArry[i].Split(',')[0]);
                        int itemId = int.Parse(itemArry[i].Split(',')[1]);
                        int num = int.Parse(itemArry[i].Split(',')[2]);

                        //type:1 diamond,2 gold,3 item
                        if (type == (int)EResourceType.rtGold)
                        {
                            // The rtGold branch uses AddGold with the "diamond" text key, while
                            // rtCoin uses AddCoin with the "gold" key.
                            ServiceManager.ServiceScene.GetMainRole().AddGold(num);
                            itemText += TextItemManager.getInstance().GetText("diamond") + "*" + num + " ";
                        }
                        if (type == (int)EResourceType.rtCoin)
                        {
                            ServiceManager.ServiceScene.GetMainRole().AddCoin(num);
                            itemText += TextItemManager.getInstance().GetText("gold") + "*" + num + " ";
                        }
                        if (type == (int)EResourceType.rtItem)
                        {
                            ServiceManager.AddItem(itemId, num);
                            ItemsData item = ConfigManager.Instance.ItemsConfigClass.GetItemData(itemId);
                            itemText += item.name + "*" + num + " ";
                        }
                    }

                    // All granted rewards are joined into one text and formatted into a single
                    // hint.
                    string getstr = TextItemManager.getInstance().GetText("lottery_hint_get_hint");
                    string result = string.Format(getstr, itemText);
                    MsgHintController.getInstance().Hint(result);
                }
            }
        }
        public static void NetErrorCallBack()
        {
            //网络没连上，或者连接过程中断网了
            string content = TextItemManager.getInstance().GetText("net_error");
            MsgHintController.getInstance().Hint(content);
        }

        public static void Quit()
        {
            Debug.LogError("quit");
            // The local database is closed and the profile signed off before the quit event goes
            // out to listeners.
            DBUserInfoManager.CloseLocalDB();
            CSharpRoot.Instance.ProfileSignOff();
			if (IClientEventManager.ClientDispatcher != null)
            {
                IClientEventManager.ClientDispatcher.DispatchEvent("Event_QuitGame", null);
            }
        }

		public static void LateUpdate()
        {
			if (!mInit) { 
                return; 
            }
			
            // The network service is pumped once per frame after Init, following all Update work.
            INetService.Service.OnUpdate ();
        }

        public static void AssetsLoadComplete(string callBackEvent) {
            // Fires whatever event name the caller passed, with no payload.
            IClientEventManager.ClientDispatcher.DispatchEvent(callBackEvent, null);
        }

        /// <summary>
        /// 根据不同type调用不同方法
        /// </summary>
        /// <param name="type">调用方法类型</param>
        /// <param name="param">参数</param>
        public static void FunctionType(int type, string param) {
			// Only type 0, a finished scene switch, is handled; other types are ignored.
			switch (type) {
				case 0: {
                        // Records the new scene, clears the loading state and rebinds the UI
                        // container and the hint root to the new UI camera before any scene logic
                        // starts.
                        DebugTool.Log("switch scene complete:" + param);
                        SwitchLevel.SetCurrentSceneName(param);
                        SceneScriptManager.SetLoadingState(false);
                        UIManager.SetContainer();
                        MsgHintController.getInstance().SetRoot(IHelp.GetUICamera().transform.parent);
                        // The Loading scene gets a fresh LoadingWatch aimed at the next scene.
                        // Names containing "Fight" pass through as they are, while "Main" and
                        // "Login" must match exactly; any other name leaves the target unset.
                        if (param == "Loading") {
                            string nextscene = SwitchLevel.GetNextSceneName();
                            LoadingWatch lw = new LoadingWatch();
                            lw.ClassName = "LoadingWatch";
                            SceneScriptManager.Reg(lw);
                            if (nextscene.Contains("Fight")) {
                                lw.SetNextLoadingSceneName(nextscene);
                            } else if (nextscene == "Main") {
                                lw.SetNextLoadingSceneName("Main");
                            } else if (nextscene == "Login") {
                                lw.SetNextLoadingSceneName("Login");
                            }
                        } else {
                            // Any other scene first unregisters the LoadingWatch, then starts its
                            // scene manager.
                            SceneScriptManager.UnReg("LoadingWatch");
                            if (param.Contains("Fight")) {
                                // During the first-fight guide, step 0 and step 1 pick special
                                // inits, and any other step starts no fight logic at all.
                                if (UserGuideController.getInstance().StartCheckFirstFight())
                                {
                                    if (UserGuideController.getInstance().GetStep() == 0)
                                    {
                                        FightManager.GetInstance().FirstFightInit();
                                    }
                                    else if (UserGuideController.getInstance().GetStep() == 1)
                                    {
                                        FightManager.GetInstance().SecondFightInit();
                                    }
                                }
                                else
                                {
                                    FightManager.GetInstance().Init();
                                }
                            } else if (param == "Main") {
                                MainSceneManager.GetInstance().Init();
                            } else if (param == "Login") {
                                LoginSceneManager.GetInstance().Init();
                            }
                        }
                        break;
                    }
			}
        }

        /// <summary>
        /// Tells the server the scene has loaded by sending a CMsgSceneLoaded message.
        /// </summary>
        public static void MsgSceneLoaded()
        {
            DebugTool.Log("Send sceneloaded ready...");
            CMsgSceneLoaded msg = new CMsgSceneLoaded();
            INetService.Service.SendMsgStruct(msg); 
        }
    }
}
