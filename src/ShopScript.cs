/*
 * A Unity shop panel with gold, ruby, item and package tabs. It sells gold, item bundles and item
 * packages for rubies, and it starts Google Play purchases of rubies. Start finds the child
 * objects by path, builds the ruby product table, shows the gold tab, fills the item and package
 * tables, and then hides the panel at zero scale. The Open entry points pick a tab, rebuild the
 * item and package tables and tween the panel in, and Close tweens it out. A purchase checks the
 * ruby balance in DataSave and spends through RubyInfo; if rubies are short, it switches to the
 * ruby tab instead.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Text;
using System;
using BraroRa;

public class ShopScript : MonoBehaviour
{
	/// <summary>
	/// Pairs a ruby price with a gold reward for one gold product; BuyGold takes its prices from
	/// its own switch on the button name instead.
	/// </summary>
	protected class GoldProductInfo
	{
		public int iPrice_;
		public int iRewardGold_;
	}

	/// <summary>
	/// One in-app ruby package. iBillingIdx_ is also the name of its button under the ruby content
	/// object, and sName_ is the store product id. BuyRuby sends that id to
	/// GoogleIAB.purchaseProduct, and SuccessBuyRuby matches it again.
	/// </summary>
	protected class RubyProductInfo
	{
		public int iBillingIdx_;
		public string sName_ = string.Empty;
		public int iBaseRuby_;
		public int iBonusRuby_;

		public RubyProductInfo( int iBillingIdx, string sName, int iBase, int iBonus )
		{
			iBillingIdx_ = iBillingIdx;
			sName_ = sName;
			iBaseRuby_ = iBase;
			iBonusRuby_ = iBonus;
		}

		/// <summary>
		/// Total rubies granted is base plus bonus: (150, 10) gives 160, and (1500, 180) gives
		/// 1680.
		/// </summary>
		public int GetRewardRuby()
		{
			return iBaseRuby_ + iBonusRuby_;
		}
	}

	/// <summary>
	/// One item bundle of iCount_ units of eItemType_. iPrice_ already includes the scene
	/// multiplier applied in InitItemProducts.
	/// </summary>
	protected class ItemProductInfo
	{
		public MinorType eItemType_;
		public int iPrice_;
		public int iCount_;

		public ItemProductInfo( MinorType eType, int iPrice, int iCount )
		{
			eItemType_ = eType;
			iPrice_ = iPrice;
			iCount_ = iCount;
		}
	}

	/// <summary>
	/// A package of gold plus up to eight item kinds. iItem_ slots follow the constructor order pin
	/// to paint. The slot number is the item index passed to CurrentITEM.AddItem and the child name
	/// of its icon ("Icons/0" to "Icons/7", "Black/0" to "Black/7").
	/// </summary>
	protected class SetItemInfo
	{
		public string sName_ = string.Empty;
		public int iPrice_;
		public int iGold_;
		public int[] iItem_ = new int[ 8 ];

		public SetItemInfo( string sName, int iPrice, int iGold, int iPin, int iCheese, int iSpider, int iHScissors, int iVScissors, int iCrossBomb, int iXBomb, int iPaint )
		{
			sName_ = sName;
			// The price is fixed when the package is built, so the scene loaded at that moment
			// decides it. A base of 55 stays 55 in "Store" or "RankGame" and becomes 110 anywhere
			// else.
			if( Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame" )
			{
				iPrice_ = iPrice * 2;
			}
			else{
				iPrice_ = iPrice;
			}
			iGold_ = iGold;
			iItem_[ 0 ] = iPin;
			iItem_[ 1 ] = iCheese;
			iItem_[ 2 ] = iSpider;
			iItem_[ 3 ] = iHScissors;
			iItem_[ 4 ] = iVScissors;
			iItem_[ 5 ] = iCrossBomb;
			iItem_[ 6 ] = iXBomb;
			iItem_[ 7 ] = iPaint;
		}

		/// <summary>
		/// Counts reward kinds, not units: one for any gold, plus one for each item slot above
		/// zero. Gold 0 with 5 pins, 5 horizontal and 5 vertical scissors gives 3. The result picks
		/// the icon and plus-mark layout, and InitSetItemStuff skips packages that count above 6.
		/// </summary>
		public int GetRewardCount()
		{
			int iCount = 0;

			if( iGold_ > 0 )
			{
				++iCount;
			}

			for( int i = 0; i < iItem_.Length; ++i )
			{
				if( iItem_[ i ] > 0 )
				{
					++iCount;
				}
			}

			return iCount;
		}
	}

	/// <summary>
	/// BuyGold sets this on entry and clears it at the end, and it returns early while the flag is
	/// set.
	/// </summary>
	protected bool bProcess_ = false;

	/// <summary>
	/// The tab being shown. eMode_ holds it, and only SetMode assigns it.
	/// </summary>
	protected enum Mode
	{
		eNone = 0,
		eGold,
		eRuby,
		eItem,
		eSet
	}

	protected Dictionary< Mode, GameObject > cContentMap_ = new Dictionary< Mode, GameObject >();

	protected Mode eMode_ = Mode.eNone;

	protected GameObject cMainObjects_ = null;

	protected GameObject cBack_ = null;

	protected GameObject cContentObject_ = null;

	protected GameObject cTabObject_ = null;

	protected GameObject cGoldTab_ = null;
	protected GameObject cRubyTab_ = null;
	protected GameObject cItemTab_ = null;
	protected GameObject cSetTab_ = null;

	protected GameObject cGoldContent_ = null;
	protected GameObject cRubyContent_ = null;
	protected GameObject cItemContent_ = null;
	protected GameObject cSetContent_ = null;

	protected GameObject cGold0_ = null;
	protected List< GoldProductInfo > cGoldProductInfoList_ = null;

	protected GameObject cRubyTemplate_ = null;
	protected List< RubyProductInfo > cRubyProductInfoList_;
	
	protected GameObject cRubyOBTPopup_ = null;

	protected GameObject cNoCreditCardBtn_ = null;
	protected GameObject cNoCreditCardInfo_ = null;

	protected GameObject cReceiveRubyPopup_ = null;
	protected SysFontText cReceiveRubyText_ = null;
	protected tk2dSprite cReceiveRubyBtnText_ = null;
	protected tk2dUIItem cReceiveRubyBtn_ = null;
	/// <summary>
	/// These three hold a finished ruby purchase between SuccessBuyRuby, which fills them, and
	/// ReceiveGetRuby, which passes them to FastRubyChange.
	/// </summary>
	protected string ReceiveOrderID_ = string.Empty;
	protected string ReceiveProductID_ = string.Empty;
	protected int ReceiveRuby_ = 0;

	/// <summary>
	/// Index of the selected item category. It is also the MinorType key into cItemProductMap_ and
	/// the item index given to CurrentITEM. It holds -1 until Start selects category 0.
	/// </summary>
	protected int iCurItemCategory_ = -1;
	protected ItemProductInfo cCurItemProductInfo_ = null;
	protected List< GameObject > cItemCategoryList_ = new List< GameObject >();
	/// <summary>
	/// Six bundles per MinorType from ePin to ePaint. InitItemProducts replaces each list on every
	/// Open.
	/// </summary>
	protected Dictionary< MinorType, List< ItemProductInfo >> cItemProductMap_ = new Dictionary< MinorType, List< ItemProductInfo >>();
	protected GameObject cCategoryContainer_ = null;
	protected GameObject cStarMarker_ = null;
	protected GameObject cItemBuyPopup_ = null;
	protected tk2dSprite cItemBuyPopupIcon_ = null;
	protected tk2dSprite cItemBuyPopupBtnText_ = null;
	protected tk2dTextMesh cItemBuyPopupCount_ = null;
	protected tk2dTextMesh cItemBuyPopupPrice_ = null;
	protected tk2dTextMesh cItemBuyPopupPriceShadow_ = null;
	protected SysFontText cItemBuyPopupMessage_ = null;

	protected GameObject cSetItemTemplate_ = null;
	protected List< SetItemInfo > cSetStuffList_ = null;
	protected GameObject cSetItemBuyPopup_ = null;
	/// <summary>
	/// The package shown in the package popup. SetItemButtonClicked sets it, and it is cleared on
	/// exit and after a purchase attempt. SetItemPopupBuyClicked does nothing while it is null.
	/// </summary>
	protected SetItemInfo cCurrentSetItemInfo_ = null;
	protected GameObject cSetItemScrollArea_ = null;
	protected GameObject cSetItemContainer_ = null;
	protected SysFontText cSetItemPopupMessage_ = null;

	/// <summary>
	/// Registers this object with DataSave as ShopBoard and looks up every child used later by
	/// path. A path that is not found makes the following .gameObject or GetComponent call throw.
	/// The panel is moved to x 40 and activated while it is set up. At the end it is moved back to
	/// x -40, scaled to zero and hidden, so Open can tween it up from zero.
	/// </summary>
	void Start( )
	{
		MonoSingleton< DataSave >.inst.ShopBoard = gameObject;
		cMainObjects_ = transform.Find( "MainObject" ).gameObject;
		cMainObjects_.transform.position = cMainObjects_.transform.position.pX( 40f );
		cMainObjects_.SetActive( true );

		cBack_ = transform.Find( "Back" ).gameObject;
		cBack_.SetActive( false );

		cMainObjects_.transform.Find( "Title/Text" ).GetComponent< SysFontText >().Text = BraroRa.Lang.Get( "SHOP" );

		cTabObject_ = cMainObjects_.transform.Find( "Tab" ).gameObject;
		cContentObject_ = cMainObjects_.transform.Find( "Content" ).gameObject;

		cGoldTab_ = cTabObject_.transform.Find( "Gold" ).gameObject;
		cRubyTab_ = cTabObject_.transform.Find( "Ruby" ).gameObject;
		cItemTab_ = cTabObject_.transform.Find( "Item" ).gameObject;
		cSetTab_ = cTabObject_.transform.Find( "Set" ).gameObject;

		cGoldTab_.transform.Find( "Title/Text" ).GetComponent< SysFontText >().Text = BraroRa.Lang.Get( "GOLD" );
		cRubyTab_.transform.Find( "Title/Text" ).GetComponent< SysFontText >().Text = BraroRa.Lang.Get( "RUBY" );
		cItemTab_.transform.Find( "Title/Text" ).GetComponent< SysFontText >().Text = BraroRa.Lang.Get( "ITEM" );
		cSetTab_.transform.Find( "Title/Text" ).GetComponent< SysFontText >().Text = BraroRa.Lang.Get( "PACKAGE" );

		cGoldContent_ = cContentObject_.transform.Find( "Gold" ).gameObject;
		// The ruby content object is "Ruby_TW" for the "TW" language and "Ruby_HK" for "HK". Later
		// lines in Start read cRubyContent_, so sLang_ needs to be one of these two values.
		if( MonoSingleton< DataSave >.inst.sLang_ == "TW" )
		{
			cRubyContent_ = cContentObject_.transform.Find( "Ruby_TW" ).gameObject;
		}
		else if( MonoSingleton< DataSave >.inst.sLang_ == "HK" )
		{
			cRubyContent_ = cContentObject_.transform.Find( "Ruby_HK" ).gameObject;
		}
		cItemContent_ = cContentObject_.transform.Find( "Item_New" ).gameObject;
		cSetContent_ = cContentObject_.transform.Find( "Set" ).gameObject;

		cRubyOBTPopup_ = cMainObjects_.transform.Find( "RubyPopup" ).gameObject;
		cRubyOBTPopup_.SetActive( false );

		cReceiveRubyPopup_ = transform.Find( "ReceiveRubyPopup" ).gameObject;
		cReceiveRubyBtn_ = cReceiveRubyPopup_.transform.Find( "BtnPinkmini" ).GetComponent< tk2dUIItem >();
		cReceiveRubyText_ = cReceiveRubyPopup_.transform.Find( "Message/Text" ).GetComponent< SysFontText >();
		cReceiveRubyBtnText_ = cReceiveRubyPopup_.transform.Find( "BtnPinkmini/BtnTEXT" ).GetComponent< tk2dSprite >();
		// The button caption is a sprite, picked by the language file name for "next".
		cReceiveRubyBtnText_.spriteId = cReceiveRubyBtnText_.GetSpriteIdByName( BraroRa.Lang.GetFileName( "next", string.Empty ) );
		cReceiveRubyPopup_.SetActive( false );


		// Each billing index is also its button name under the ruby content. The reward is base
		// plus bonus, so index 2 grants 325 rubies and index 5 grants 1680.
		cRubyProductInfoList_ = new List< RubyProductInfo >();
		cRubyProductInfoList_.Add( new RubyProductInfo( 0, "zensaro.ddung.1", 30, 0 ) );
		cRubyProductInfoList_.Add( new RubyProductInfo( 1, "zensaro.ddung.2", 150, 10 ) );
		cRubyProductInfoList_.Add( new RubyProductInfo( 2, "zensaro.ddung.3", 300, 25 ) );
		cRubyProductInfoList_.Add( new RubyProductInfo( 3, "zensaro.ddung.4", 600, 60 ) );
		cRubyProductInfoList_.Add( new RubyProductInfo( 4, "zensaro.ddung.5", 900, 99 ) );
		cRubyProductInfoList_.Add( new RubyProductInfo( 5, "zensaro.ddung.6", 1500, 180 ) );

		cNoCreditCardInfo_ = transform.Find( "NoCreditCardInfo" ).gameObject;
		cNoCreditCardInfo_.SetActive( false );
		// Starts at zero scale so ShowNoCreditCardInfo can tween it up to full size.
		cNoCreditCardInfo_.transform.localScale = Vector3.zero;
		cNoCreditCardBtn_ = cRubyContent_.transform.Find( "NoCreditCard" ).gameObject;

		cCategoryContainer_ = cItemContent_.transform.Find( "Category" ).gameObject;
		cStarMarker_ = cItemContent_.transform.Find( "Star" ).gameObject;
		cItemBuyPopup_ = cItemContent_.transform.Find( "BuyPopup" ).gameObject;
		cItemBuyPopupBtnText_ = cItemBuyPopup_.transform.Find( "BtnPinkmini/CaptionImage" ).GetComponent< tk2dSprite >();
		cItemBuyPopupIcon_ = cItemBuyPopup_.transform.Find( "Icon" ).GetComponent< tk2dSprite >();
		cItemBuyPopupCount_ = cItemBuyPopup_.transform.Find( "Icon/ItemCOUNT" ).GetComponent< tk2dTextMesh >();
		cItemBuyPopupPrice_ = cItemBuyPopup_.transform.Find( "Ruby/Number" ).GetComponent< tk2dTextMesh >();
		cItemBuyPopupPriceShadow_ = cItemBuyPopup_.transform.Find( "Ruby/Number/NumberS" ).GetComponent< tk2dTextMesh >();
		cItemBuyPopupMessage_ = cItemBuyPopup_.transform.Find( "ConfirmMessage/Text" ).GetComponent< SysFontText >();

		cSetItemBuyPopup_ = cSetContent_.transform.Find( "Btn" ).gameObject;
		cSetItemTemplate_ = cSetContent_.transform.Find( "SetTemplate" ).gameObject;
		cSetItemScrollArea_ = cSetContent_.transform.Find( "ScrollArea" ).gameObject;
		cSetItemContainer_ = cSetContent_.transform.Find( "ScrollArea/Container" ).gameObject;
		cSetItemPopupMessage_ = cSetItemBuyPopup_.transform.Find( "ConfirmMessage/Text" ).GetComponent< SysFontText >();

		cItemBuyPopupMessage_.FontSize = 65;
		cSetItemPopupMessage_.FontSize = 65;

		// All four contents are switched on here. SetMode then switches off every content except
		// the gold one.
		cGoldContent_.SetActive( true );
		cRubyContent_.SetActive( true );
		cItemContent_.SetActive( true );
		cSetContent_.SetActive( true );

		// Gold is the default tab. The Init calls below fill the other tabs while those tabs are
		// hidden.
		SetMode( Mode.eGold );

		InitRubyStuff();
		InitItemProducts();
		InitSetItemStuff();
		// The first category is chosen at setup, so a product tapped before any category is one of
		// its products.
		ItemTypeChange( 0 );

		// Undoes the x 40 offset from the start of this method.
		cMainObjects_.transform.position = cMainObjects_.transform.position.pX( -40f );
		cMainObjects_.transform.localScale = Vector3.zero;
		cMainObjects_.SetActive( false );
	}

	/// <summary>
	/// Activates the product button named after each billing index ("0" to "5") under the ruby
	/// content.
	/// </summary>
	private void InitRubyStuff()
	{
		for( int i = 0; i < cRubyProductInfoList_.Count; ++i )
		{
			RubyProductInfo info = cRubyProductInfoList_[ i ];

			GameObject cRubyProduct = cRubyContent_.transform.Find( info.iBillingIdx_.ToString() ).gameObject;
			if( cRubyProduct == null )
			{
				Debug.Log( "Can't find ruby product" );
				continue;
			}

			cRubyProduct.SetActive( true );
		}
	}

	/// <summary>
	/// Moves the ruby buttons up or down in pairs: indexes 0 and 1 share a row, 2 and 3 the next, 4
	/// and 5 the last. bValid is fixed at true, so the no-credit-card button is shown and the first
	/// value of each choice applies: y -0.5, -5.5 and -10.5.
	/// </summary>
	void RelocateRubyProductsForThai()
	{
		bool bValid = true;

		cNoCreditCardBtn_.SetActive( bValid );

		for( int i = 0; i < cRubyProductInfoList_.Count; ++i )
		{
			RubyProductInfo info = cRubyProductInfoList_[ i ];

			// A product with no matching button under the ruby content is skipped.
			Transform product = cRubyContent_.transform.Find( info.iBillingIdx_.ToString() );
			if( product == null )
			{
				continue;
			}

			switch( info.iBillingIdx_ )
			{
				case 0:
				{
					product.localPosition = product.localPosition.sY( bValid ? -0.5f : 1.5f );
					break;
				}

				case 1:
				{
					product.localPosition = product.localPosition.sY( bValid ? -0.5f : 1.5f );
					break;
				}

				case 2:
				{
					product.localPosition = product.localPosition.sY( bValid ? -5.5f : -4f );
					break;
				}

				case 3:
				{
					product.localPosition = product.localPosition.sY( bValid ? -5.5f : -4f );
					break;
				}

				case 4:
				{
					product.localPosition = product.localPosition.sY( bValid ? -10.5f : -9.5f );
					break;
				}

				case 5:
				{
					product.localPosition = product.localPosition.sY( bValid ? -10.5f : -9.5f );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Builds six bundles for each MinorType from ePin to ePaint and writes them into the sub-info
	/// panels "SubInfos/0ITEM" to "SubInfos/7ITEM". Each panel has buttons "1" to "6". Every type
	/// uses the counts 1, 5, 15, 30, 50 and 99, and the price tier depends on the type. The method
	/// runs in Start and again on each Open, so the map is rebuilt and the click handlers are
	/// hooked again each time.
	/// </summary>
	void InitItemProducts()
	{
		// The second loop looks up (MinorType)0 to (MinorType)7 in this map, so these eight keys
		// have to be exactly those values.
		for( MinorType eType = MinorType.ePin; eType <= MinorType.ePaint; ++eType )
		{
			cItemProductMap_[ eType ] = new List< ItemProductInfo >();
			int iMul = 1;
			// Item prices double in every scene except "Store", including "RankGame", where
			// package prices do not double. A 5-pin bundle costs 10 rubies in "Store" and 20
			// elsewhere.
			if( Application.loadedLevelName != "Store" )
			{
				iMul = 2;
			}

			switch( eType )
			{
				case MinorType.ePin:
				{
					// Pin tier: 1 pin for 2 rubies, up to 99 pins for 188 (376 once doubled).
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 2, 1 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 10, 5 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 30, 15 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 58, 30 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 95, 50 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 188, 99 ) );
					break;
				}

				case MinorType.eCheese:
				case MinorType.eSpider:
				{
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 3, 1 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 15, 5 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 45, 15 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 88, 30 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 145, 50 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 285, 99 ) );
					break;
				}

				case MinorType.eHScissors:
				case MinorType.eVScissors:
				{
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 5, 1 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 25, 5 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 75, 15 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 145, 30 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 240, 50 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 469, 99 ) );
					break;
				}

				case MinorType.eCrossBomb:
				case MinorType.eXBomb:
				case MinorType.ePaint:
				{
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 8, 1 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 40, 5 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 120, 15 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 230, 30 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 380, 50 ) );
					cItemProductMap_[ eType ].Add( new ItemProductInfo( eType, iMul * 750, 99 ) );
					break;
				}
			}
		}

		for( int i = 0; i < 8; ++i )
		{
			// Sub-info panel i belongs to item type i, for example "SubInfos/3ITEM" for index 3.
			Transform tItemSubInfo = cItemContent_.transform.Find( string.Format( "SubInfos/{0}ITEM", i ) );
			if( tItemSubInfo == null )
			{
				GalsafenDebug.Log( string.Format( "Can't find item sub info {0}", i ) );
				continue;
			}

			SysFontText cText = tItemSubInfo.Find( "ITEM_INFO_BOX/Text" ).GetComponent< SysFontText >();
			// The description key is "ITEMINFO_" plus the item index, for example "ITEMINFO_3".
			cText.Text = BraroRa.Lang.Get( "ITEMINFO_" + i );
			cText.FontSize = 50;

			List< ItemProductInfo > cProductList = cItemProductMap_[ ( MinorType )i ];
			if( cProductList == null )
			{
				GalsafenDebug.Log( string.Format( "Can't find item product list {0}", i ) );
				continue;
			}

			// Button j+1 shows product j, so buttons "1" to "6" list the bundles in order.
			// ItemProductClicked reverses this by subtracting 1 from the button name.
			for( int j = 0; j < 6; ++j )
			{
				Transform tItemProduct = tItemSubInfo.Find( ( j + 1 ).ToString() );
				if( tItemProduct == null )
				{
					GalsafenDebug.Log( string.Format( "Can't find item product {0}", j ) );
					continue;
				}

				if( cProductList.Count < j )
				{
					GalsafenDebug.Log( string.Format( "Can't find item info {0]", j ) );
					continue;
				}
					
				// Removed first, since Open calls this method again: each button keeps one handler.
				tItemProduct.GetComponent< tk2dUIItem >().OnClickUIItem -= ItemProductClicked;
				tItemProduct.GetComponent< tk2dUIItem >().OnClickUIItem += ItemProductClicked;
				tItemProduct.Find( "Icon/ItemCOUNT" ).GetComponent< tk2dTextMesh >().text = cProductList[ j ].iCount_.ToString();
				tItemProduct.Find( "Ruby/Number" ).GetComponent< tk2dTextMesh >().text = cProductList[ j ].iPrice_.ToString();
				tItemProduct.Find( "Ruby/Number/NumberS" ).GetComponent< tk2dTextMesh >().text = cProductList[ j ].iPrice_.ToString();
			}
		}
	}

	/// <summary>
	/// Sets count and price on the BuyITEM component of buttons "1" to "6" under each "{i}ITEM"
	/// child of the item content, not under SubInfos. The price is a per-unit rate for the item
	/// index times the count. For index 1 at 30 per unit, button "4" gets count 30 and price 900.
	/// </summary>
	void InitItemPrice()
	{
		for( int i = 0; i < 8; ++i )
		{
			GameObject cContainer = cItemContent_.transform.Find( string.Format( "{0}ITEM", i ) ).gameObject;
			int iPrice = 0;

			switch( i )
			{
				case 0:
				{
					iPrice = 10;
					break;
				}

				case 1:
				{
					iPrice = 30;
					break;
				}

				case 2:
				{
					iPrice = 30;
					break;
				}

				case 3:
				{
					iPrice = 20;
					break;
				}

				case 4:
				{
					iPrice = 20;
					break;
				}

				case 5:
				{
					iPrice = 20;
					break;
				}

				case 6:
				{
					iPrice = 20;
					break;
				}

				case 7:
				{
					iPrice = 30;
					break;
				}

				default:
				{
					GalsafenDebug.Log( "!!!!!!!!!!!!!!!!!!!!!!!!!!Invalid Item type!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!!" );
					break;
				}
			}


			int iCount = 0;
			for( int j = 0; j < 6; ++j )
			{
				GameObject cBtn = cContainer.transform.Find( ( j + 1 ).ToString() ).gameObject;
				switch( j )
				{
					case 0:
					{
						iCount = 1;
						break;
					}

					case 1:
					{
						iCount = 5;
						break;
					}

					case 2:
					{
						iCount = 15;
						break;
					}

					case 3:
					{
						iCount = 30;
						break;
					}

					case 4:
					{
						iCount = 50;
						break;
					}

					case 5:
					{
						iCount = 99;
						break;
					}

					default:
					{
						GalsafenDebug.Log( "!!!!!!!!!!!!!!!!!!!!!!!!!!Invalid item count!!!!!!!!!!!!!!!!!!!!!!!!!!!!" );
						iCount = 999;
						break;
					}
				}

				cBtn.GetComponent< BuyITEM >().ItemCount = iCount;
				cBtn.GetComponent< BuyITEM >().ItemPrice = iCount * iPrice;
			}
		}
	}

	/// <summary>
	/// Rebuilds the package list and its scroll rows. It destroys the old rows, sets the scroll
	/// length, and then instantiates one row per package from cSetItemTemplate_, placed 8 units
	/// apart going down. Each reward kind gets an icon placed by SetItemIconPosSetting, with plus
	/// marks between the icons. It runs from Start and from each Open, so prices follow the scene
	/// loaded at that time.
	/// </summary>
	void InitSetItemStuff()
	{
		cSetStuffList_ = new List< SetItemInfo >();
		// Arguments are name, base price, gold, then pin, cheese, spider, horizontal scissors,
		// vertical scissors, cross bomb, X bomb and paint. The first package gives 5 pins and 5 of
		// each scissors for 55 rubies (110 once doubled), which is 3 reward kinds.
		cSetStuffList_.Add( new SetItemInfo( BraroRa.Lang.Get( "BUY" ), 55, 0, 5, 0, 0, 5, 5, 0, 0, 0 ) );
		cSetStuffList_.Add( new SetItemInfo( BraroRa.Lang.Get( "BUY" ), 89, 0, 0, 5, 0, 0, 0, 5, 5, 0 ) );
		cSetStuffList_.Add( new SetItemInfo( BraroRa.Lang.Get( "BUY" ), 59, 0, 0, 0, 5, 5, 5, 0, 0, 0 ) );
		cSetStuffList_.Add( new SetItemInfo( BraroRa.Lang.Get( "BUY" ), 89, 0, 0, 0, 5, 0, 0, 5, 5, 0 ) );
		cSetStuffList_.Add( new SetItemInfo( BraroRa.Lang.Get( "BUY" ), 59, 0, 5, 5, 0, 0, 0, 0, 0, 5 ) );

		// GameObject.Destroy takes effect after the current frame, so the old rows still exist
		// while new rows with the same names are added.
		foreach( Transform t in cSetItemContainer_.transform )
		{
			GameObject.Destroy( t.gameObject );
		}

		int iCount = cSetStuffList_.Count;
		// Eight units of scroll length per package match the 8-unit row spacing below; five
		// packages give 40.
		cSetItemScrollArea_.GetComponent< tk2dUIScrollableArea >().ContentLength = 8 * iCount;

		for( int i = 0; i < iCount; ++i )
		{
			SetItemInfo cInfo = cSetStuffList_[ i ];
			int iRewardCount = cInfo.GetRewardCount();

			// Layouts exist only for 1 to 6 reward kinds. A skipped package still uses up its
			// index i, so a gap is left at its row position.
			if( iRewardCount > 6 )
			{
				Debug.Log( "Too may reward in setitem info" );
				continue;
			}

			GameObject cSetObject = GameObject.Instantiate( cSetItemTemplate_ ) as GameObject;
			// The row name is the list index. SetItemButtonClicked converts the clicked object's
			// name back into an index into cSetStuffList_.
			cSetObject.name = i.ToString();
			cSetObject.SetActive( true );
			cSetObject.transform.parent = cSetItemContainer_.transform;
			cSetObject.transform.localPosition = new Vector3( 0f, -4.5f - i * 8, -1f );

			cSetObject.transform.Find( "Name/Text" ).GetComponent< SysFontText >().Text = cInfo.sName_;

			// Counts shown icons in order, gold first and then items by slot.
			// SetItemIconPosSetting uses it together with the total to place each icon.
			int iSlotIdx = 0;
			if( cInfo.iPrice_ > 0 )
			{
				cSetObject.transform.Find( "Ruby/Number" ).GetComponent< tk2dTextMesh >().text = cInfo.iPrice_.ToString();

				cSetObject.transform.Find( "Ruby/Number/NumberS" ).GetComponent< tk2dTextMesh >().text = cInfo.iPrice_.ToString();
			}
			
			if( cInfo.iGold_ > 0 )
			{
				
				GameObject cGold = cSetObject.transform.Find( "Icons/Gold" ).gameObject;
				cGold.SetActive( true );
				cGold.transform.Find( "Count" ).GetComponent< tk2dTextMesh >().text = cInfo.iGold_.ToString();
				SetItemIconPosSetting( ref cGold, iSlotIdx, iRewardCount );
				++iSlotIdx;
			}

			for( int j = 0; j < cInfo.iItem_.Length; ++j )
			{
				if( cInfo.iItem_[ j ] > 0 )
				{
					GameObject cItem = cSetObject.transform.Find( string.Format( "Icons/{0}", j ) ).gameObject;
					cItem.SetActive( true );
					cItem.transform.Find( "Count" ).GetComponent< tk2dTextMesh >().text = cInfo.iItem_[ j ].ToString();
					SetItemIconPosSetting( ref cItem, iSlotIdx, iRewardCount );
					++iSlotIdx;
				}
			}

			// + mark
			switch( iRewardCount )
			{
				// Plus marks sit between icons: one for 2 kinds, two in a row for 3, one per row
				// for 4, one above and two below for 5, and two per row for 6. A single kind has
				// none.
				case 2:
				{
					cSetObject.transform.Find( "Plus/0" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/0" ).localPosition = new Vector3( -2f, 0, -0.2f );
					break;
				}

				case 3:
				{
					cSetObject.transform.Find( "Plus/0" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/0" ).localPosition = new Vector3( -4f, 0, -0.2f );
					cSetObject.transform.Find( "Plus/1" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/1" ).localPosition = new Vector3( 0f, 0, -0.2f );
					break;
				}

				case 4:
				{
					cSetObject.transform.Find( "Plus/0" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/0" ).localPosition = new Vector3( -2f, 1.8f, -0.2f );
					cSetObject.transform.Find( "Plus/1" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/1" ).localPosition = new Vector3( -2f, -1.95f, -0.2f );
					break;
				}

				case 5:
				{
					cSetObject.transform.Find( "Plus/0" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/0" ).localPosition = new Vector3( -2f, 1.8f, -0.2f );
					cSetObject.transform.Find( "Plus/1" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/1" ).localPosition = new Vector3( -4f, -1.95f, -0.2f );
					cSetObject.transform.Find( "Plus/2" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/2" ).localPosition = new Vector3( 0f, -1.95f, -0.2f );
					break;
				}

				case 6:
				{
					cSetObject.transform.Find( "Plus/0" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/0" ).localPosition = new Vector3( -4f, 1.8f, -0.2f );
					cSetObject.transform.Find( "Plus/1" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/1" ).localPosition = new Vector3( 0f, 1.8f, -0.2f );
					cSetObject.transform.Find( "Plus/2" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/2" ).localPosition = new Vector3( -4f, -1.95f, -0.2f );
					cSetObject.transform.Find( "Plus/3" ).gameObject.SetActive( true );
					cSetObject.transform.Find( "Plus/3" ).localPosition = new Vector3( 0f, -1.95f, -0.2f );
					break;
				}
			}
		}
	}

	/// <summary>
	/// Places icon iIndex out of iTotalCount icons. Up to three icons sit in one row 4 units apart;
	/// with 3 icons the x values are -6, -2 and 2. Four to six icons use two rows at y 1.8 and
	/// -1.95. Any other total leaves the position unchanged.
	/// </summary>
	void SetItemIconPosSetting( ref GameObject cObject, int iIndex, int iTotalCount )
	{
		switch( iTotalCount )
		{
			case 1:
			{
				cObject.transform.localPosition = new Vector3( -2f, 0, 0 );
				break;
			}

			case 2:
			{
				cObject.transform.localPosition = new Vector3( -4f + iIndex * 4, 0, 0 );
				break;
			}

			case 3:
			{
				cObject.transform.localPosition = new Vector3( -6f + iIndex * 4, 0, 0 );
				break;
			}

			case 4:
			{
				// Two per row: index 3 gives x -4 + 1*4 = 0 and y 1.8 - 1*3.75 = -1.95.
				cObject.transform.localPosition = new Vector3( -4f + iIndex % 2 * 4, 1.8f - iIndex / 2 * 3.75f, 0 );
				break;
			}
				
			case 5:
			{
				if( iIndex < 2 )
				{
					cObject.transform.localPosition = new Vector3( -4f + iIndex % 3 * 4, 1.8f, 0 );
				}
				else
				{
					// Indexes 2, 3 and 4 give iIndex % 3 values of 2, 0 and 1, so they land on the
					// lower row at x 2, -6 and -2.
					cObject.transform.localPosition = new Vector3( -6f + iIndex % 3 * 4, -1.95f, 0 );
				}

				break;
			}
				
			case 6:
			{
				// Three per row: index 4 gives x -6 + 1*4 = -2 and y 1.8 - 1*3.75 = -1.95.
				cObject.transform.localPosition = new Vector3( -6f + iIndex % 3 * 4, 1.8f - iIndex / 3 * 3.75f, 0 );
				break;
			}
		}
	}

	void Update( )
	{

	}

	/// <summary>
	/// Opens on whichever tab SetMode last selected.
	/// </summary>
	public void OpenButtonClicked()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();

		Open();
	}

	public void OpenGoldShopClicked()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eGold );
        // In "GameScene" and "GameScene2" the panel moves to z -60 when opened on the gold tab.
        // Close resets z to -25 when its tween completes.
        if (Application.loadedLevelName == "GameScene" || Application.loadedLevelName == "GameScene2")
            cMainObjects_.transform.localPosition = cMainObjects_.transform.localPosition.sZ(-60);
		Open();
	}

	public void OpenRubyShopClicked()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eRuby );
		Open();
	}

	public void OpenItemShopClicked()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eItem );
		Open();
	}

	/// <summary>
	/// The panel is set to full scale around ItemTypeChange because the star marker copies the
	/// category button's world position. Under a zero-scale parent every child's world position
	/// collapses to the panel's origin.
	/// </summary>
	public void OpenItemShopWithCategory( int iCategory )
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eItem );
        cMainObjects_.transform.localScale = Vector3.one;
		ItemTypeChange( iCategory );
		cMainObjects_.transform.localScale = Vector3.zero;
        Open();
	}

	void CloseButtonClicked()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
        Close();
	}

	/// <summary>
	/// Closes the topmost layer first: the item popup, then the package popup, and otherwise the
	/// whole panel.
	/// </summary>
	public void BackButtonClicked()
	{
		if( cItemBuyPopup_.activeSelf )
		{
			CloseItemPopup();
		}
		else if( cSetItemBuyPopup_.activeSelf )
		{
			SetItemPopupExitClicked();
		}
		else
		{
			CloseButtonClicked();
		}
	}

	/// <summary>
	/// Outside "Store" and "RankGame" this pauses the game. In "RankGame" it shows nothing while
	/// RankGameStart is true. Otherwise it refreshes the item counts and rebuilds the item and
	/// package tables, so their prices follow the current scene. It then tweens the panel from its
	/// current scale to full size.
	/// </summary>
	void Open()
	{
        if( Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame" )
        {
			// Pausing only happens outside "RankGame", so the early return below never leaves the
			// game paused.
			Time.timeScale = 0f;
        }

		if( Application.loadedLevelName == "RankGame" && MonoSingleton<GameManager1>.inst.RankGameStart )
		{
			return;
		}

		cBack_.SetActive( true );
		MonoSingleton<DataSave>.inst.CashAudioPlay();
		ItemCountUpdate();
		InitItemProducts();
		InitSetItemStuff( );
		cMainObjects_.SetActive( true );
		// Estimated time runs the tween on real time, which it needs because timeScale may be 0
		// here.
		LTDescr cMainDescr = LeanTween.scale( cMainObjects_, Vector3.one, 0.3f );
		cMainDescr.setEase( LeanTweenType.easeOutBack );
		cMainDescr.setUseEstimatedTime( true );
	}

	/// <summary>
	/// Restores timeScale to 1 in the same scenes where Open paused it. The backdrop hides at once,
	/// but the panel is switched off and its z reset to -25 only when the 0.3-second shrink
	/// completes.
	/// </summary>
	void Close()
	{
		if( Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame" )
		{
			Time.timeScale = 1f;
		}
		cBack_.SetActive( false );
		LTDescr cMainDescr = LeanTween.scale( cMainObjects_, Vector3.zero, 0.3f );
		cMainDescr.setEase( LeanTweenType.easeInBack );
		cMainDescr.setUseEstimatedTime( true );
		cMainDescr.onComplete = () =>
		{
			cMainObjects_.SetActive( false );
			cMainObjects_.transform.localPosition = cMainObjects_.transform.localPosition.sZ(-25);
		};
	}

	/// <summary>
	/// Switches every tab off and re-enables it, and hides all four contents. It then turns the
	/// chosen tab on and disables its toggle, so tapping that tab cannot switch it off. Each entry
	/// into the ruby tab queries existing Google Play purchases and asks NGamePayScript for payment
	/// info.
	/// </summary>
	void SetMode( Mode eMode )
	{
		eMode_ = eMode;

		cGoldTab_.GetComponent< tk2dUIToggleButton >().IsOn = false;
		cRubyTab_.GetComponent< tk2dUIToggleButton >().IsOn = false;
		cItemTab_.GetComponent< tk2dUIToggleButton >().IsOn = false;
		cSetTab_.GetComponent< tk2dUIToggleButton >().IsOn = false;

		cGoldTab_.GetComponent< tk2dUIToggleButton >().enabled = true;
		cRubyTab_.GetComponent< tk2dUIToggleButton >().enabled = true;
		cItemTab_.GetComponent< tk2dUIToggleButton >().enabled = true;
		cSetTab_.GetComponent< tk2dUIToggleButton >().enabled = true;

		cGoldContent_.SetActive( false );
		cRubyContent_.SetActive( false );
		cItemContent_.SetActive( false );
		cSetContent_.SetActive( false );

		cTabObject_.SetActive( true );

		switch( eMode )
		{
			case Mode.eGold:
			{
				cGoldTab_.GetComponent< tk2dUIToggleButton >().IsOn = true;
				cGoldTab_.GetComponent< tk2dUIToggleButton >().enabled = false;
				cGoldContent_.SetActive( true );
				break;
			}

			case Mode.eRuby:
			{
				cRubyTab_.GetComponent< tk2dUIToggleButton >().IsOn = true;
				cRubyTab_.GetComponent< tk2dUIToggleButton >().enabled = false;
				cRubyContent_.SetActive( true );
				Debug.Log( "* DDung: Ruby Shop" );
				
				// This also runs when a purchase falls short of rubies and SetMode sends the
				// player to this tab.
				MonoSingleton< GoogleIABEventListener >.inst.queryAllPurchases();
				MonoSingleton< NGamePayScript >.inst.GetPaymentInfoFromServer( "GetPaymentInfo" );
				break;
			}
	
			case Mode.eItem:
			{
				cItemTab_.GetComponent< tk2dUIToggleButton >().IsOn = true;
				cItemTab_.GetComponent< tk2dUIToggleButton >().enabled = false;
				cItemContent_.SetActive( true );
				break;
			}

			case Mode.eSet:
			{
				cSetTab_.GetComponent< tk2dUIToggleButton>().IsOn = true;
				cSetTab_.GetComponent< tk2dUIToggleButton>().enabled = false;
				cSetContent_.SetActive( true );
				break;
			}
			default:
			{
				Debug.Log( "Invalid Mode" );
				break;
			}
		}
	}

	//==================Gold================
	void GoldTabClicked()
	{
		// Returning on the current tab skips the click sound and the reset that SetMode would do.
		if( eMode_ == Mode.eGold )
		{
			return;
		}
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eGold );
	}

	/// <summary>
	/// The button name "0" to "3" picks the price, the gold amount and the number of coins to
	/// animate; "2" costs 50 rubies for 50000 gold and animates 15 coins. With enough rubies it
	/// closes the panel outside "Store" and "RankGame", adds the gold, animates coins from the
	/// button to the coin counter, and spends and animates the rubies. Otherwise it switches to the
	/// ruby tab.
	/// </summary>
	void BuyGold( tk2dUIItem cObject )
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		if( bProcess_ )
		{
			return;
		}

		bProcess_ = true;

		int iPrice = 0;
		int iGold = 0;
		int iEff = 0;

		switch(  cObject.name )
		{
			case "0":
			{
				iPrice = 1;
				iGold = 1000;
				iEff = 5;
				break;
			}

			case "1":
			{
				iPrice = 10;
				iGold = 10000;
				iEff = 10;
				break;
			}

			case "2":
			{
				iPrice = 50;
				iGold = 50000;
				iEff = 15;
				break;
			}

			case "3":
			{
				iPrice = 99;
				iGold = 100000;
				iEff = 30;
				break;
			}

			default:
			{
				Debug.Log( "Invalid Gold Type" );
				return;
			}
		}

		int iNum = MonoSingleton< DataSave >.inst.RubyNum();

		if( iNum >= iPrice )
		{
            if( Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame" )
            {
				Close();
            }
			MonoSingleton< MoneyInfo >.inst.MoneyChange( iGold );
			StartCoroutine( MonoSingleton< MoneyInfo >.inst.CoinMoving( iEff, cObject.transform.position.pZ( -55f ), MonoSingleton< MoneyInfo >.inst.CoinObject.transform.position.pZ( -55f ) ) );
			MonoSingleton< RubyInfo >.inst.RubyChange( -iPrice, false );
			// The ruby animation is capped at 10 pieces: a price of 99 shows 10, and a price of 1
			// shows 1.
			MonoSingleton< RubyInfo >.inst.RubyMove( iPrice > 10 ? 10 : iPrice, MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.pZ( -10f ),
				cObject.transform.position.pZ( MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.z - 10f ) );
		}
		else
		{
			SetMode( Mode.eRuby );
		}

		bProcess_ = false;
	}
	//==================Gold ends================

	//==================Ruby================
	void OpenRubyOBTPopup()
	{
		cRubyOBTPopup_.SetActive( true );
	}

	void CloseRubyOBTPopup()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		cRubyOBTPopup_.SetActive( false );
	}

	void RubyTabClicked()
	{
		if( eMode_ == Mode.eRuby )
		{
			return;
		}
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eRuby );
	}

	/// <summary>
	/// Converts the button name to a billing index; Convert.ToInt32 throws if the name is not a
	/// number. With no network it shows an alert and stops. No rubies are credited here; the result
	/// arrives later through SuccessBuyRuby.
	/// </summary>
	void BuyRuby( tk2dUIItem cObject )
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		int iIndex = Convert.ToInt32( cObject.name );
		RubyProductInfo cProduct = cRubyProductInfoList_.Find( x => x.iBillingIdx_ == iIndex );
		if( cProduct == null )
		{
			Debug.Log( string.Format( "Try buy failed. product [Index:{0}] is not exist", iIndex ) );
			return;
		}

		if( Application.internetReachability == NetworkReachability.NotReachable )
		{
			EtceteraAndroid.showAlert( string.Empty, StringBag.GetString( "NETWORK_ERROR" ), StringBag.GetString( "CONFIRM" ) );
			return;
		}
		
		GoogleIAB.purchaseProduct( cProduct.sName_ );
	}

	/// <summary>
	/// Finds the package by store product id and ignores any id it does not know. It reports the
	/// purchase to AppsFlyer with a fixed price string per id, falling back to "0.00". Outside
	/// "Store" and "RankGame" it closes the panel. It then stores the reward, order id and product
	/// id and shows the reward popup. The rubies are credited only when ReceiveGetRuby runs.
	/// </summary>
	public void SuccessBuyRuby( string sName, string sOrderID )
	{
		RubyProductInfo cProduct = cRubyProductInfoList_.Find( x => x.sName_ == sName );
		if( cProduct == null )
		{
			return;
		}

		int iBillingIndex = cProduct.iBillingIdx_;


		//=========AppsFlyer=========
		string determinedPrice = string.Empty;

		switch( sName )
		{
			case "zensaro.ddung.1":
			{
				determinedPrice = "0.99";
				break;
			}

			case "zensaro.ddung.2":
			{
				determinedPrice = "4.99";
				break;
			}

			case "zensaro.ddung.3":
			{
				determinedPrice = "9.99";
				break;
			}

			case "zensaro.ddung.4":
			{
				determinedPrice = "19.99";
				break;
			}

			case "zensaro.ddung.5":
			{
				determinedPrice = "29.99";
				break;
			}

			case "zensaro.ddung.6":
			{
				determinedPrice = "49.99";
				break;
			}

			default:
			{
				determinedPrice = "0.00";
				break;
			}
		}

		AppsFlyer.trackEvent( sName, determinedPrice );
		//============AppsFlyer ends===========

        if( Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame" )
        {
            Close();
        }
		ReceiveRuby_ = cProduct.GetRewardRuby();
		ReceiveOrderID_ = sOrderID;
		ReceiveProductID_ = sName;
		// The localized "INAPP_REWARD" text receives the total in {0}, for example 325 for billing
		// index 2.
		cReceiveRubyText_.Text = string.Format( BraroRa.Lang.Get( "INAPP_REWARD" ), cProduct.GetRewardRuby() );
		cReceiveRubyPopup_.SetActive( true );
	}

	/// <summary>
	/// Credits the stored reward through FastRubyChange, together with the order and product ids.
	/// It animates ReceiveRuby_ / 50 + 1 ruby pieces, so 325 shows 7 and 30 shows 1. Afterwards it
	/// clears the reward and the order id.
	/// </summary>
	void ReceiveGetRuby()
	{
		int iNum = ReceiveRuby_ / 50 + 1;
		MonoSingleton< RubyInfo >.inst.FastRubyChange( ReceiveRuby_, true, ReceiveOrderID_, ReceiveProductID_ );
		MonoSingleton< RubyInfo >.inst.RubyMove( iNum, cReceiveRubyPopup_.transform.position.pZ( -55f ), MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.pZ( -55f ) );
		cReceiveRubyPopup_.SetActive( false );
		ReceiveRuby_ = 0;
		ReceiveOrderID_ = string.Empty;
	}

	/// <summary>
	/// Only logs the billing state and result it receives.
	/// </summary>
	void ResultBuyRuby( int iState, string sResult )
	{
		Debug.Log( string.Format( "MiguSDKBilling result [{0}] [{1}]", iState, sResult ) );
	}

	/// <summary>
	/// Tweens the info panel up from the zero scale set in Start, on real time.
	/// </summary>
	void ShowNoCreditCardInfo()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		cNoCreditCardInfo_.SetActive( true );
		LTDescr cMainDescr = LeanTween.scale( cNoCreditCardInfo_, Vector3.one, 0.3f );
		cMainDescr.setEase( LeanTweenType.easeOutBack );
		cMainDescr.setUseEstimatedTime( true );
	}

	void CloseNoCreditCardinfo()
	{
		MonoSingleton<DataSave>.inst.ClickaudioPlay();
		LTDescr cMainDescr = LeanTween.scale( cNoCreditCardInfo_, Vector3.zero, 0.3f );
		cMainDescr.setEase( LeanTweenType.easeInBack );
		cMainDescr.setUseEstimatedTime( true );
		// The panel is switched off only after the shrink completes, so it stays visible while it
		// animates.
		cMainDescr.onComplete = () =>
		{
			cNoCreditCardInfo_.SetActive( false );
		};
	}
	//==================Ruby ends================


	//==================Item================
	void ItemCountUpdate()
	{
		foreach( Transform tChild in cCategoryContainer_.transform )
		{
			int iIdx = Convert.ToInt32( tChild.name );

            tk2dTextMesh cCountMesh = tChild.Find("Count").GetComponent<tk2dTextMesh>();
			int iCount = MonoSingleton< CurrentITEM >.inst.GetItem( iIdx );
			cCountMesh.text = iCount.ToString();
		}
	}

	void ItemTabClicked()
	{
		if( eMode_ == Mode.eItem )
		{
			return;
		}
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eItem );
	}

	/// <summary>
	/// An index with no matching category button is ignored, and the selection stays as it was.
	/// </summary>
	void ItemTypeChange( int iType )
	{
		Transform tTarget = cCategoryContainer_.transform.Find( iType.ToString() );
		if( tTarget != null )
		{
			ItemTypeClicked( tTarget.GetComponent< tk2dUIItem >( ) );
		}
	}

	void ItemTypeClicked( tk2dUIItem cObject )
	{
		// Clears the category chosen before; Start chooses the first one.
		Transform tPrev = cCategoryContainer_.transform.Find( iCurItemCategory_.ToString() );
		if( tPrev != null )
		{
			tPrev.GetComponent< tk2dUIToggleButton >().IsOn = false;
		}

		cObject.GetComponent< tk2dUIToggleButton >().IsOn = true;
		// The star marker takes the button's world position at z 0.1, and the button's name
		// becomes the current category index.
		cStarMarker_.transform.position = cObject.transform.position.pZ( 0.1f );
		iCurItemCategory_ = Convert.ToInt32( cObject.name );
	}

	/// <summary>
	/// Does nothing while the buy popup is already open. The icon sprite follows the current
	/// category, and the product is looked up in cItemProductMap_ by category and button index. The
	/// popup then shows that product's count and price.
	/// </summary>
	void ItemProductClicked( tk2dUIItem cObject )
	{
		if( cItemBuyPopup_.activeSelf )
		{
			return;
		}

		cItemBuyPopupBtnText_.transform.FindChild( "SYSFONT" ).gameObject.SetActive(false);
		cItemBuyPopupBtnText_.spriteId = cItemBuyPopupBtnText_.GetSpriteIdByName( BraroRa.Lang.GetFileName( "buy", string.Empty ) );
        cItemBuyPopupMessage_.Text = BraroRa.Lang.Get("BUYITEM");

		switch( iCurItemCategory_ )
		{
			case 0:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0001" );
				break;
			}

			case 1:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0004" );
				break;
			}

			case 2:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0005" );
				break;
			}

			case 3:
			{

				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0002" );
				break;
			}

			case 4:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0003" );
				break;
			}

			case 5:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0006" );
				break;
			}

			case 6:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0007" );
				break;
			}

			case 7:
			{
				cItemBuyPopupIcon_.spriteId = cItemBuyPopupIcon_.GetSpriteIdByName( "bbb0008" );
				break;
			}
		}

		// Product buttons are named "1" to "6", so subtracting 1 gives a 0-based list index.
		int iProductIdx = Convert.ToInt32( cObject.name ) - 1;

		cCurItemProductInfo_ = cItemProductMap_[ ( MinorType )iCurItemCategory_ ][ iProductIdx ];

		cItemBuyPopupCount_.text = cCurItemProductInfo_.iCount_.ToString();
		cItemBuyPopupPrice_.text = cCurItemProductInfo_.iPrice_.ToString();
		cItemBuyPopupPriceShadow_.text = cCurItemProductInfo_.iPrice_.ToString();

		cItemBuyPopup_.SetActive( true );
	}

	/// <summary>
	/// The popup closes before the balance check. With enough rubies it adds the bundle count to
	/// the category's item, refreshes the counts, closes the panel outside "Store" and "RankGame",
	/// and spends the price with the animation capped at 10 pieces. Otherwise it switches to the
	/// ruby tab.
	/// </summary>
	void BuyItemClicked( )
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		cItemBuyPopup_.SetActive( false );
		int iNum = MonoSingleton< DataSave >.inst.RubyNum();
		if( iNum >= cCurItemProductInfo_.iPrice_ )
		{
			MonoSingleton< CurrentITEM >.inst.AddItem( iCurItemCategory_, cCurItemProductInfo_.iCount_ );
			MonoSingleton< CurrentITEM >.inst.ChangeCount();
			ItemCountUpdate();
            if( Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame" )
            {
				Close();
            }
			MonoSingleton< RubyInfo >.inst.FastRubyChange( -cCurItemProductInfo_.iPrice_, false, string.Empty, string.Empty );
			MonoSingleton< RubyInfo >.inst.RubyMove( cCurItemProductInfo_.iPrice_ > 10 ? 10 : cCurItemProductInfo_.iPrice_,
				MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.pZ( -50f ), transform.position.pZ( -50f ) );
		}
		else
		{
			SetMode( Mode.eRuby );
		}
	}

	void CloseItemPopup()
	{
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		cItemBuyPopup_.SetActive( false );
	}
	//==================Item ends================


	//==================Set================
	void SetTabClicked()
	{
		if( eMode_ == Mode.eSet )
		{
			return;
		}
        MonoSingleton<DataSave>.inst.ClickaudioPlay();
		SetMode( Mode.eSet );
	}

	/// <summary>
	/// Hides every icon under "Black" and then shows one per reward kind, gold first. Up to three
	/// kinds form one row at y -5.9, with x at 6, 10 and 14. More kinds fill rows of three at y
	/// -4.2 and -7.6; with 5 kinds, slots 3 and 4 sit at x 6 and 10 on the lower row.
	/// </summary>
	void SetItemButtonClicked( tk2dUIItem cObject )
	{
		MonoSingleton< DataSave >.inst.ClickaudioPlay();
		cSetItemBuyPopup_.SetActive( true );

		cSetItemPopupMessage_.Text = BraroRa.Lang.Get( "BUYITEM" );

		foreach( Transform t in cSetItemBuyPopup_.transform.Find( "Black" ) )
		{
			t.gameObject.SetActive( false );
		}

		// The clicked object's name must be the package's list index, as set for the rows in
		// InitSetItemStuff.
		int iSelectedSetIdx = Convert.ToInt32( cObject.name );
		SetItemInfo cInfo = cSetStuffList_[ iSelectedSetIdx ];

		cCurrentSetItemInfo_ = cInfo;

		tk2dSprite cButtonText = cSetItemBuyPopup_.transform.Find( "BtnPinkmini/Sprite0" ).GetComponent< tk2dSprite >();
		cButtonText.spriteId = cButtonText.GetSpriteIdByName( BraroRa.Lang.GetFileName( "buy", string.Empty ) );
		cButtonText.transform.FindChild( "SYSFONT" ).gameObject.SetActive( false );

		cSetItemBuyPopup_.transform.Find( "Ruby/Number" ).GetComponent< tk2dTextMesh >().text = cInfo.iPrice_.ToString();
		cSetItemBuyPopup_.transform.Find( "Ruby/Number/NumberS" ).GetComponent< tk2dTextMesh >().text = cInfo.iPrice_.ToString();

		int iSlotIdx = 0;
		int iRewardCount = cInfo.GetRewardCount();
		if( cInfo.iGold_ > 0 )
		{
			cSetItemBuyPopup_.transform.Find( "Black/Gold" ).gameObject.SetActive( true );
			if( iRewardCount <= 3 )
			{
				cSetItemBuyPopup_.transform.Find( "Black/Gold" ).localPosition = new Vector3( 6 + ( iSlotIdx % 3 ) * 4, -5.9f, -0.1f );
			}
			else
			{
				cSetItemBuyPopup_.transform.Find( "Black/Gold" ).localPosition = new Vector3( 6 + ( iSlotIdx % 3 ) * 4, -4.2f - ( iSlotIdx / 3 ) * 3.4f, -0.1f );
			}

			cSetItemBuyPopup_.transform.Find( "Black/Gold/Icon/ItemCOUNT" ).GetComponent< tk2dTextMesh >().text = cInfo.iGold_.ToString();

			++iSlotIdx;
		}

		for( int i = 0; i < cInfo.iItem_.Length; ++i )
		{
			if( cInfo.iItem_[ i ] > 0 )
			{
				cSetItemBuyPopup_.transform.Find( string.Format( "Black/{0}", i ) ).gameObject.SetActive( true );
				if( iRewardCount <= 3 )
				{
					cSetItemBuyPopup_.transform.Find( string.Format( "Black/{0}", i ) ).localPosition = new Vector3( 6 + ( iSlotIdx % 3 ) * 4, -5.9f, -0.1f );
				}
				else
				{
					cSetItemBuyPopup_.transform.Find( string.Format( "Black/{0}", i ) ).localPosition = new Vector3( 6 + ( iSlotIdx % 3 ) * 4, -4.2f - ( iSlotIdx / 3 ) * 3.4f, -0.1f );
				}
				cSetItemBuyPopup_.transform.Find( string.Format( "Black/{0}/Icon/ItemCOUNT", i ) ).GetComponent< tk2dTextMesh >().text = cInfo.iItem_[ i ].ToString();
				++iSlotIdx;
			}
		}
	}

	void SetItemPopupExitClicked()
	{
		MonoSingleton< DataSave>.inst.ClickaudioPlay();
		cCurrentSetItemInfo_ = null;
		cSetItemBuyPopup_.SetActive( false );
	}

	/// <summary>
	/// With enough rubies it adds the gold and every item slot above zero, using the slot number as
	/// the item index. It refreshes the counts, closes the panel outside "Store" and "RankGame",
	/// and spends the price. Otherwise it switches to the ruby tab.
	/// </summary>
	void SetItemPopupBuyClicked( tk2dUIItem cObject )
	{
		if( cCurrentSetItemInfo_ == null )
		{
			Debug.Log( "Current SetItem info is null" );
			return;
		}

		MonoSingleton< DataSave >.inst.ClickaudioPlay();

		cSetItemBuyPopup_.SetActive( false );

		if( MonoSingleton< DataSave >.inst.RubyNum() >= cCurrentSetItemInfo_.iPrice_ )
		{
			if( cCurrentSetItemInfo_.iGold_ > 0 )
			{
				MonoSingleton< MoneyInfo >.inst.MoneyChange( cCurrentSetItemInfo_.iGold_ );
				// The coin count uses integer division by 1000: 5000 gold animates 5 coins, and
				// 500 gold animates none.
				StartCoroutine( MonoSingleton< MoneyInfo >.inst.CoinMoving( cCurrentSetItemInfo_.iGold_ / 1000, gameObject.transform.position.pZ( -50f ), MonoSingleton< MoneyInfo >.inst.CoinObject.transform.position.pZ( -50f ) ) );
			}

			for( int i = 0; i < cCurrentSetItemInfo_.iItem_.Length; ++i )
			{
				if( cCurrentSetItemInfo_.iItem_[ i ] > 0 )
				{
					MonoSingleton< CurrentITEM >.inst.AddItem( i, cCurrentSetItemInfo_.iItem_[ i ] );
				}
			}

			MonoSingleton< CurrentITEM >.inst.ChangeCount();
			ItemCountUpdate();
            if (Application.loadedLevelName != "Store" && Application.loadedLevelName != "RankGame")
            {
                Close();
            }
			MonoSingleton< RubyInfo >.inst.FastRubyChange( -cCurrentSetItemInfo_.iPrice_, false, string.Empty, string.Empty );
			MonoSingleton< RubyInfo >.inst.RubyMove( cCurrentSetItemInfo_.iPrice_ > 10 ? 10 : cCurrentSetItemInfo_.iPrice_, MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.pZ( -50f ),
					transform.position.pZ( MonoSingleton< RubyInfo >.inst.RubyObject.transform.position.z - 50f ) );
		}
		else
		{
			SetMode(Mode.eRuby);
		}
		
		// Cleared after both outcomes, so the popup has to be opened again before another
		// purchase.
		cCurrentSetItemInfo_ = null;
	}
	//==================Set ends================
}
