/*
 * Bridges the game to the native Android activity for purchases, ads, login and exit, and runs the
 * shop panels. Native results come back as string callbacks: buySuccess records the item id, sets
 * a flag and logs analytics, and the next Update applies the reward in updateBuyResult. Each item
 * is a row of data.iapData, where column 0 is its price, column 1 hit points and column 2 torch
 * props. loadShop builds a panel for each shopId and wires its buttons to event_btnUi and
 * event_toBuy, which end in toBuy.
 */
using UnityEngine;

/// <summary>
/// 接游戏SDK插件类
/// </summary>
public class Iap : MonoBehaviour {	
	/// <summary>
	/// Assigned in Start; AndroidCommonSDK.InitSDK reads the app id through it, so it is null until
	/// this component has started.
	/// </summary>
	public static Iap m_instance;	

	/// <summary>
	/// When true in the game scene, a purchase that adds hit points closes the shop and calls
	/// gameWinContinue, while closing the shop moves on to the next level instead.
	/// </summary>
	public bool toContinueGame=false;
	public bool toBuyLevel=false;
	/// <summary>
	/// Panel to reopen after a nested shop closes, such as the torch-lighting panel after the
	/// player was sent to the main shop for lack of props; shopId.none means there is nothing to
	/// restore.
	/// </summary>
	public shopId m_lastshopId=shopId.none;

	[HideInInspector]
	public GameObject m_singleTorch;

	public int savaCurLevel;
	public int m_curSmsId=-1;

	/// <summary>
	/// Set by the native callback and consumed by the next Update, so the reward is applied on the
	/// main loop.
	/// </summary>
	private bool m_buySuccess=false;
	/// <summary>
	/// The open shop panel. loadShop overwrites it, so callers destroy the old panel before opening
	/// another.
	/// </summary>
	private GameObject layerShop;
	private shopId m_crushopid;
			
	void Start () {


		m_instance=this;
		UserSdkMgr.It.sdk.InitSDK();
	}
	
	void Update () {	
		updateBuyResult();
	}

	
	/// <summary>
	/// 游戏退出时调用（会弹出一个退出游戏对话框）
	/// </summary>
	public void toExit(){
		// Each native request follows this pattern: fetch the current activity from UnityPlayer
		// and call a method by name, with using blocks disposing the Java references afterwards.
		using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				Debug.Log("to exit...");
				jo.Call("toExit");
			}
		}
	}

	/// <summary>
	/// 游戏更多游戏时调用
	/// </summary>
	public void toMoreGame(){
		using(var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("toMoreGame");
			}
		}
	}

	/// <summary>
	/// 游戏嵌入插屏广告
	/// </summary>
	public void showAds(){
		using(var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				Debug.Log("add ads......");
				jo.Call("showAds");
			}
		}
	}

	/// <summary>
	/// 游戏嵌入视屏广告
	/// </summary>
	public void showVideoAds(){
		using(var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				Debug.Log("add video ads......");
				jo.Call("showVideoAds");
			}
		}
	}

	public void showTextTip(string text){
		using(var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("toTip",text);
			}
		}
	}

	public void loadVideoAdsSuccess(string smsid){	
		// In a game scene this calls showadsReplay, otherwise a level-select scene goes to the
		// game; with neither scene present nothing happens.
		if(game.m_instance){
			game.m_instance.showadsReplay();
		}else if(level.m_instance){
			level.m_instance.adsToGame();
		}
	}

	public void loadVideoAdsFail(string smsid){
	}

	public void toBuy(int smsid){
		//点击付费点
		Umeng.Analytics.Event("tobuy",""+smsid);

		// The item id is sent as a string, and the result arrives later through buySuccess or
		// buyFail.
		using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				Debug.Log("tobuy smsid...... "+smsid);
				jo.Call("toBuy",smsid.ToString());
			}
		}
	}

	public void login(){
		using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("login");
			}
		}

	}

	/// <summary>
	/// Reads the app id from a static method on the activity's class, then reports that same id
	/// back through getCurAppid; the initial "test" is overwritten by the static call's result.
	/// </summary>
	public string getAppid(){		
		string appid="test";

		using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{				
				appid=jo.CallStatic<string>("getAppid");
			}
		}

		using (var jc=new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (var jo=jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				jo.Call("getCurAppid",appid);
			}
		}

		return appid;
	}


	/// <summary>
	/// 回调	
	/// </summary>
	/// <param name="result">较验游戏登录结果.0: 登录成功.非0,登录失败</param>
	public void loginGame(string result){		
		if(main.m_instance){
			main.m_instance.VshowContinue();
		}
	}

	/// <summary>
	/// 回调（ 游戏购买成功回调） 
	/// </summary>
	/// <param name="smsid">物品ID</param>
	public void buySuccess(string smsid){		
		m_curSmsId=int.Parse(smsid);
		// int.Parse above throws on a non-numeric id before this flag is set; the reward itself is
		// granted on the next Update.
		m_buySuccess=true;

		//点击购买后，直接购买成功
		Umeng.Analytics.Event("buyResult_success",""+smsid);

		//虚拟购买统计
		if(Utils.m_instance.m_channelid==channelID.muzhiwan){
			// For id 8 the muzhiwan channel logs a cash amount of 0, while other channels log a
			// tenth of the price column, so a value of 60 is logged as 6.
			if(m_curSmsId==8){
				Umeng.GA.Pay(0,Umeng.GA.PaySource.Source20 ,"prop"+smsid,1,0);	
			}else{
				// Other items pass the price column as both the first and the last amount, with a
				// quantity of 1.
				Umeng.GA.Pay(data.iapData[m_curSmsId,0],Umeng.GA.PaySource.Source20,"prop"+smsid, 1,data.iapData[m_curSmsId,0]);
			}
			
		}else{
			//新的用户奖励为 69重新用六元买下计算，用0.6统计
			if(m_curSmsId==8){			
				Umeng.GA.Pay(data.iapData[m_curSmsId,0]/10f ,Umeng.GA.PaySource.Source20 ,"prop"+smsid,1,data.iapData[m_curSmsId,0]/10f);			
			}else{
				Umeng.GA.Pay(data.iapData[m_curSmsId,0],Umeng.GA.PaySource.Source20,"prop"+smsid, 1,data.iapData[m_curSmsId,0]);
			}
		}	
	}

	public void buyFail(string smsid){
		//点击购买后，购买失败
		Umeng.Analytics.Event("buyResult_fail",""+smsid);
	}

	private void updateBuyResult(){
		// Clearing the flag first keeps a later frame from applying the same purchase again.
		if(m_buySuccess){
			m_buySuccess=false;

			switch(m_curSmsId){
				//添加体力或火炬
				case 0:
				case 1:
				case 2:
				case 3:
				case 4:
				case 5:						
					// Ids 0 to 5 add the row's hit points and torch props. If a finished level's
					// shop is open and the item gives hit points, the shop closes and the level
					// continues.
					updateData("hp",data.iapData[m_curSmsId,1]);
					updateData("torch",data.iapData[m_curSmsId,2]);
					if(game.m_instance&&toContinueGame&&data.iapData[m_curSmsId,1]!=0){
						Destroy(layerShop);
						toContinueGame=false;
						game.m_instance.gameWinContinue();
					}
				break;	

				//无限体力
				case 6:
				case 7:	
					updateData("hp",data.iapData[m_curSmsId,1]);					
					updateData("torch",data.iapData[m_curSmsId,2]);
					// Ids 6 and 7 also raise the saved highest level to data.MAXLevel and reload
					// the level scene when it is open.
					Utils.m_instance.m_saveMaxLevel=data.MAXLevel;

					if(level.m_instance){
						Destroy(layerShop);
						Utils.m_instance.LoadLevelAsync("level");
					}

					if(game.m_instance&&toContinueGame&&data.iapData[m_curSmsId,1]!=0){
						Destroy(layerShop);
						toContinueGame=false;
						game.m_instance.gameWinContinue();
					}									
				break;
				//新用户大礼包
				case 8:
					updateData("hp",data.iapData[m_curSmsId,1]);
					updateData("torch",data.iapData[m_curSmsId,2]);
					// Marks the new-user pack as bought, so later reward panels show the bought
					// tip instead of the buy button. The current panel is switched the same way,
					// which needs layerShop to be the reward panel.
					Utils.m_instance.m_save_buyNewUserReward=true;

					layerShop.transform.FindChild("data/item/btn_buy").gameObject.SetActive(false);
					layerShop.transform.FindChild("data/item/buytip").gameObject.SetActive(true);
					if(game.m_instance&&toContinueGame&&data.iapData[m_curSmsId,1]!=0){
						Destroy(layerShop);
						toContinueGame=false;
						game.m_instance.gameWinContinue();
					}	
				break;
				//解锁全部关卡
				case 9:					
					Destroy(layerShop);		
					if(game.m_instance){
						// Id 9 raises the saved highest level by one and continues into the game
						// from the loaded scene.
						Utils.m_instance.m_saveMaxLevel++;
						game.m_instance.gameWinContinue();
					}
					if(level.m_instance){
						Utils.m_instance.m_saveMaxLevel++;
						level.m_instance.adsToGame();
					}									

				break;
				//继续无限闯
				case 10:
					Utils.m_instance.m_saveMaxLevel=data.MAXLevel;
					Destroy(layerShop);		
					Utils.m_instance.LoadLevelAsync("level");					
				break;
				//购买新提示
				case 11:
					Destroy(layerShop);		
					// Id 11 saves the tip purchase and opens the tip layer; it reads
					// level.m_instance unchecked, so the level scene must be loaded.
					Utils.m_instance.m_save_buyTip=true;
					level.m_instance.loadLayer_tip();
				break;
			}

			// After any purchase in the game scene the game unpauses. If the item gave torch props
			// and a panel was waiting, that panel reopens paused, for example the lighting panel
			// after buying props for it.
			if(game.m_instance){
				game.m_instance.m_pause=false;
				if(data.iapData[m_curSmsId,2]!=0&&m_lastshopId!=shopId.none){
					game.m_instance.m_pause=true;
					Destroy(layerShop);
					loadShop(m_lastshopId);
					m_lastshopId=shopId.none;
				}
			}
			Utils.m_instance.saveData();
		}
	}
	
	public void updateData(string tag,int offsetdata){
		//体力
		if(GameObject.FindGameObjectWithTag(tag)){
			GameObject display=GameObject.FindGameObjectWithTag(tag);
			if(display){
				if(display.transform.tag=="hp"){
					Utils.m_instance.m_save_hpData+=offsetdata;
					if(Utils.m_instance.m_save_hpData<=0){
						Utils.m_instance.m_save_hpData=0;
					}
					display.GetComponent<tk2dTextMesh>().text="x"+Utils.m_instance.m_save_hpData;

					// Only spending, a negative offset, is logged to analytics, by its absolute
					// amount.
					if(offsetdata<0){
						Umeng.GA.Use("useVit",Mathf.Abs(offsetdata),0);
					}
				}else if(display.transform.tag=="torch"){
					Utils.m_instance.m_save_torchPropData+=offsetdata;
					if(Utils.m_instance.m_save_torchPropData<=0){
						Utils.m_instance.m_save_torchPropData=0;
					}
					display.GetComponent<tk2dTextMesh>().text="x"+Utils.m_instance.m_save_torchPropData;

					if(offsetdata<0){
					Umeng.GA.Use("useTorchProp",Mathf.Abs(offsetdata),0);	
					}		
				}
			}	
		}
	

		Utils.m_instance.saveData();
	}

	public void initData(){
		updateData("hp",0);
		updateData("torch",0);
	}

	#region 购物列表

	/// <summary>
	/// 加载购买菜单
	/// </summary>
	/// <param name="crushopid">购买物品ID</param>
	public void loadShop(shopId crushopid){
		// Remembers the panel type for event_btnUi and blocks the scene beneath it: level select
		// sets its layer flag and the game pauses.
		m_crushopid=crushopid;
		if(level.m_instance){
			level.m_instance.m_showLayer=true;
		}else if(game.m_instance){
			game.m_instance.m_pause=true;
		}

		switch(crushopid){
			case shopId.buyTip:
				layerShop=Instantiate(Utils.m_instance.load("layer/buytip"));
				break;
			case shopId.buyLevel:
				layerShop=Instantiate(Utils.m_instance.load("layer/buylevel"));
				break;
			case shopId.reward:
				layerShop=Instantiate(Utils.m_instance.load("layer/buyreward"));
				break;
			case shopId.buyLitSingleTorch:
			case shopId.buyLitAllTorchs:
				layerShop=Instantiate(Utils.m_instance.load("layer/buylit"));
				break;
			default:
				layerShop=Instantiate(Utils.m_instance.load("layer/shop"));
				break;
		}
		layerShop.transform.position=new Vector3(0,0,this.transform.position.z-30);
		layerShop.transform.parent=this.transform;
		

		// Wires every prefab button, inactive ones included, to event_btnUi. Shop items created
		// below come later, so they get only event_toBuy.
		initGameCommonBtn(layerShop.transform);
		switch(m_crushopid){
			case shopId.buyLitSingleTorch:
				layerShop.transform.FindChild("data/item/title/mess/bar/text").GetComponent<UILabel>().text="是否消耗 1 个道具点燃当前火炬。";
				break;
			case shopId.buyLitAllTorchs:
				layerShop.transform.FindChild("data/item/title/mess/bar/text").GetComponent<UILabel>().text="是否消耗 "+game.m_instance.m_hjCount+" 个道具点燃剩下的火炬。";
				break;
			case shopId.buyTip:
				layerShop.transform.FindChild("data/item/title/mess/bar/text").GetComponent<UILabel>().text=data.iapData[11,0]+data.iapName[11];
				break;
			case shopId.buyLevel:	
				int levelNum=0;
				for(int i=0;i<data.m_levelData.Length;i++){
					if(data.m_levelData[i]==savaCurLevel){
						levelNum=i+1;
						break;
					}
				}
				
				layerShop.transform.FindChild("data/item0/title/mess/bar/text").GetComponent<UILabel>().text="激活游戏";
				// The buy-level panel sells item 9; its button's messageName carries the id that
				// event_toBuy parses.
				layerShop.transform.FindChild("data/item0/btn_buy/price/bar/text").GetComponent<UILabel>().text="¥"+data.iapData[9,0]+".00元";			
				layerShop.transform.FindChild("data/item0/btn_buy").GetComponent<tk2dButton>().ButtonPressedEvent+=new tk2dButton.ButtonHandlerDelegate(event_toBuy);
				layerShop.transform.FindChild("data/item0/btn_buy").GetComponent<tk2dButton>().messageName="9";
				break;
			case shopId.reward:
				layerShop.transform.FindChild("data/item/reward1/data").GetComponent<tk2dTextMesh>().text="x"+data.iapData[8,1];
				layerShop.transform.FindChild("data/item/reward2/data").GetComponent<tk2dTextMesh>().text="x"+data.iapData[8,2];
				// Shows the new-user pack (item 8) with its two rewards and a tenth of its price
				// column; once it is bought, the button is replaced by the bought tip.
				layerShop.transform.FindChild("data/item/btn_buy/price").GetComponent<tk2dTextMesh>().text=(data.iapData[8,0]/10.0f).ToString();
				if(Utils.m_instance.m_save_buyNewUserReward){
					layerShop.transform.FindChild("data/item/btn_buy").gameObject.SetActive(false);
					layerShop.transform.FindChild("data/item/buytip").gameObject.SetActive(true);
				}else{
					layerShop.transform.FindChild("data/item/btn_buy").GetComponent<tk2dButton>().ButtonPressedEvent+=new tk2dButton.ButtonHandlerDelegate(event_toBuy);
					layerShop.transform.FindChild("data/item/btn_buy").GetComponent<tk2dButton>().messageName="8";	
					if(Utils.m_instance.m_channelid==channelID.muzhiwan){//木之湾资费修改 现金价格 改为 69
						layerShop.transform.FindChild("data/item/btn_buy/buyicon").gameObject.SetActive(false);
						layerShop.transform.FindChild("data/item/btn_buy/back").GetComponent<tk2dSprite>().SetSprite(17);
					}							
				}
				if(Utils.m_instance.m_channelid==channelID.muzhiwan){//木之湾资费修改 现金价格 改为 69
					layerShop.transform.FindChild("data/item/btn_buy/price").gameObject.SetActive(false);
				}
				break;
			case shopId.shop:
				int bgwidthCount=2;
				int bgshowlineMaxNum=4;
				int bgshopMaxNum=8;
				float offset_x=6.8f;
				float offset_y=2.4f;
				float buy_y=0.7f;

				int modwidth;
				for(int i=0;i<bgshopMaxNum;i++){
					GameObject gt=Instantiate(Utils.m_instance.load("layer/item"));	

					// Shop grid of 8 items in 2 columns and 4 rows, centred on the panel. Columns
					// sit at x-3.4 and x+3.4. Rows step down by 2.4*2/3 = 1.6 from y+2.4, so item
					// 6 (row 3) lands at y-2.4.
					float position_x=layerShop.transform.position.x+i%bgwidthCount*offset_x-(bgwidthCount-1)*offset_x/2;				
					gt.transform.position=new Vector3(position_x,layerShop.transform.position.y-i/bgwidthCount*offset_y/3*2+(bgshowlineMaxNum-1)*(offset_y/3*2)/2,layerShop.transform.position.z-3);
					gt.transform.parent=layerShop.transform.FindChild("data");
					gt.name="item"+i;
					

					// Item i takes its price, name and id from row i of iapData and iapName.
					gt.transform.FindChild("btn_buy/price/bar/text").GetComponent<UILabel>().text="¥"+data.iapData[i,0]+".00元";
					gt.transform.FindChild("title/mess/bar/text").GetComponent<UILabel>().text=data.iapName[i];	

					gt.transform.FindChild("btn_buy").GetComponent<tk2dButton>().messageName=i.ToString();	
					gt.transform.FindChild("btn_buy").GetComponent<tk2dButton>().ButtonPressedEvent+=new tk2dButton.ButtonHandlerDelegate(event_toBuy);

					gt.transform.FindChild("reward1").gameObject.SetActive(false);
					gt.transform.FindChild("reward2").gameObject.SetActive(false);

					// Rewards fill slots from reward1 upward: only nonzero hit points (k=1) and
					// torch props (k=2) take a slot, so an item with only torch props shows them
					// in reward1. Column 3 only decides whether reward3 stays visible.
					modwidth=1;
					for(int k=1;k<=3;k++){

						if(k==3){
							if(data.iapData[i,3]==0)
								gt.transform.FindChild("reward3").gameObject.SetActive(false);														
						}							
						else{
							if(data.iapData[i,k]!=0){	
								gt.transform.FindChild("reward"+modwidth).gameObject.SetActive(true);
								gt.transform.FindChild("reward"+modwidth+"/data").GetComponent<tk2dTextMesh>().text="x"+data.iapData[i,k];		
								gt.transform.FindChild("reward"+modwidth+"/icon").GetComponent<tk2dSprite>().SetSprite(k==1?0:1);
								modwidth++;
							}
							
						}																
					}								
				}
				
				break;
			default:
				break;
		}
	}

	private void showList(){

	}
	
	private void initGameCommonBtn(Transform parent){
		tk2dButton[] btns=parent.GetComponentsInChildren<tk2dButton>(true);
		for(int i=0;i<btns.Length;i++){					
			btns[i].ButtonPressedEvent+=new tk2dButton.ButtonHandlerDelegate(event_btnUi);	
		}
	}

	
	private void event_btnUi(tk2dButton source){
		audionlogic.m_instance.PlaySoundKeyPress();
		switch(source.name){		
			case "btn_shop_exit":	
				if(level.m_instance){					
					level.m_instance.m_showLayer=false;
				}					
				if(game.m_instance){
					// Closing a shop opened at a finished level skips that level: both level
					// counters advance, the saved highest level rises to at least the new current
					// level, and the level scene reloads.
					if(toContinueGame){
						toContinueGame=false;
						Utils.m_instance.m_cruPlayLevel++;
						Utils.m_instance.m_lastPlayLevel++;
						
						if(Utils.m_instance.m_cruPlayLevel>=Utils.m_instance.m_saveMaxLevel){
							Utils.m_instance.m_saveMaxLevel=Utils.m_instance.m_cruPlayLevel;
						}
						Utils.m_instance.LoadLevelAsync("level");
					}else{
						//or buyLevel
						if(toBuyLevel){
							toBuyLevel=false;
							Destroy(layerShop);
							Utils.m_instance.LoadLevelAsync("level");
							return;
						}
						game.m_instance.m_pause=false;
						// A waiting panel reopens in place of the shop, with the game paused.
						if(m_lastshopId!=shopId.none){
							Destroy(layerShop);
							game.m_instance.m_pause=true;
							loadShop(m_lastshopId);
							m_lastshopId=shopId.none;
							return;
						}
					}
				}
				Destroy(layerShop);
			break;	
			case "btn_shop_buyTip":
				toBuy(11);
				break;
			case "btn_shop_buyLit":
				Destroy(layerShop);
				// Lighting all torches needs game.m_hjCount props. With too few, a tip shows, this
				// panel is kept in m_lastshopId and the main shop opens, so buying torch props or
				// closing the shop reopens it.
				if(m_crushopid==shopId.buyLitAllTorchs){
					if(Utils.m_instance.m_save_torchPropData<game.m_instance.m_hjCount){
						showTextTip("道具不足");
						m_lastshopId=m_crushopid;
						loadShop(shopId.shop);
						return;
					}
					updateData("torch",0-game.m_instance.m_hjCount);
					GameObject[] hjs=GameObject.FindGameObjectsWithTag("hj");
					foreach(GameObject hj in hjs){
						if(hj.GetComponent<hjlogic>()){
							if(!hj.GetComponent<hjlogic>().islit){
								hj.GetComponent<hjlogic>().lit();
							}
						}						
					}
				}else{
					if(Utils.m_instance.m_save_torchPropData<1){
						showTextTip("道具不足");
						m_lastshopId=m_crushopid;
						loadShop(shopId.shop);
						return;
					}
					updateData("torch",-1);
					// m_singleTorch must already hold the torch this panel was opened for.
					m_singleTorch.GetComponent<hjlogic>().lit();
				}
				game.m_instance.m_pause=false;
				break;
		}
	}

	private void event_toBuy(tk2dButton source){
		// messageName holds the item id set in loadShop; int.Parse throws if it is not a number.
		int smsid=int.Parse(source.messageName);
		toBuy(smsid);
	}

	#endregion
}
