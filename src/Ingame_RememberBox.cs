/*
 * Panel that shows up to four stored items, each in a slot bound to a child object, and lets the
 * player use one by clicking it. SetRememberBox receives the stored items, updates the remember
 * button on the Ingame_Basic panel with the count and fills the slots in order. Clicking a slot
 * ends resting if needed, maps the clicked object's parent name to a slot and asks SearchManager
 * to search that slot's item, then closes the panel.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

using BlackSurvival.Model;


public class Ingame_RememberBox : Ingame_Panel<Ingame_RememberBox>
{
	/// <summary>
	/// Fixed slot count; a longer item list shows only its first four entries.
	/// </summary>
	const int 	SLOT_MAX_COUNT 		= 4;

	#region Define 구조체 선언

	// 보관함 슬롯 정보  
    private struct RememberBoxStruct
    {
		/// <summary>
		/// Slot state lives in a struct kept in an array; methods are called on the array element
		/// itself, so their changes persist, while a copy in a local variable would change only the
		/// copy.
		/// </summary>
		private GameObject 		EmptyLock;
		private BoxCollider2D 	collider;
		private UITexture 		ItemIcon;

		private UILabel 		Name;
		private UILabel 		Point;

		private GameObject 		broken_mark;
		
		private FieldItem 		fieldItem;

		/// <summary>
		/// Binds the slot's children by name and clears the labels and icon; the lock, collider and
		/// broken mark are set later by SetBoxType.
		/// </summary>
		public RememberBoxStruct( Transform _Target )
		{
			EmptyLock  		= _Target.FindChild( "Empty" ).gameObject;
			ItemIcon        = _Target.FindChild( "Tx_Item" ).GetComponent<UITexture>();

			Name 			= _Target.FindChild( "Label_Name" ).GetComponent<UILabel>();
			Point 			= _Target.FindChild( "Label_Point" ).GetComponent<UILabel>();

			broken_mark		= _Target.FindChild( "BrokenMark" ).gameObject;

            collider = GameUtil.Bind<BoxCollider2D>(_Target, "BG");

            Name.text 		= string.Empty;
			Point.text 		= string.Empty;

            fieldItem = null;
			SetItemIcon( null );
		}

		// 슬롯 타입
		public void SetBoxType( RememberBoxType _Type, bool isBroken = false )
		{
			// ITEM makes the slot clickable; EMPTY shows the lock, blocks clicks and clears the
			// icon and labels; NONE leaves them as they are. The broken mark follows isBroken in
			// every case.
			switch( _Type )
			{
				case RememberBoxType.ITEM:
					EmptyLock.SetActive( false );
                    collider.enabled = true;

                    break;

				case RememberBoxType.EMPTY:
					ItemIcon.mainTexture    = null;
					EmptyLock.SetActive( true );
                    collider.enabled = false;

                    if ( !string.IsNullOrEmpty(Name.text) )
					{
						Name.text 			= string.Empty;
					}

					if ( !string.IsNullOrEmpty(Point.text) )
					{
						Point.text 			= string.Empty;
					}
					
					break;
			}

			broken_mark.SetActive( isBroken );
		}

		// 가져온 데이터
		public void SetRememberItem( FieldItem _SaveItem = null )
		{
			if ( _SaveItem != null )
			{
				fieldItem = _SaveItem;
				SetItemIcon( fieldItem.ItemData );
				
				Name.text = _SaveItem.GetFieldCompleteName();
				Point.text = _SaveItem.GetFieldCompletePoint();

				// A weapon flagged as almost broken shows the broken mark.
				this.SetBoxType( RememberBoxType.ITEM, fieldItem.weaponAlmostBroken );
			}
			else
			{
				fieldItem = null;

				Name.text  	= string.Empty;
				Point.text  = string.Empty;
            
                this.SetBoxType( RememberBoxType.EMPTY, false );            
			}
		}

		public void SetItemIcon( ItemData itemData )
		{
			if ( itemData != null )
			{
				ItemIcon.mainTexture = itemData.GetIconTexture();
			}
			else
			{
				ItemIcon.mainTexture = null;
			}
		}

		public void SendItemSearch()
		{					
			if( Ingame.inst.player.currentFieldType == 23 ) // 보관품을 사용할 수 없는 지형이면 return
			{
				Ingame_Panel<Ingame_Basic>.inst.MakeActionLog( AllLogType.LOG, LocalizationDB.Dynamic("빨리 이곳을 빠져나가자"), string.Empty  );
				return;
			}
			
			// 보관품에 담겨 있는 것이 있는 경우
			if( fieldItem != null )
            {
				// An empty slot does nothing here, and its collider is disabled anyway.
				MonoBehaviourInstance<SearchManager>.inst.SearchFieldItem( fieldItem );
			}
		}
	} 

	#endregion

	//-------------------------------

	//슬롯의 종류 
	private enum RememberBoxType
	{
		NONE,
		ITEM,
		EMPTY
	};

	// 마커 데이터 
	private RememberBoxStruct[] 	RememberBox;



	//아이템 개수 카운트 
	private int 					curCount    = 0;			

	// 분리된 마커 이름 
	private string[]				rememberSplitName;


	// 유저의 능력, 최대 보관품의 개수
	private int 					maxCount = 15;
	
	/// <summary>
	/// Awake第一
	/// </summary>
	protected override void _Awake() 
	{
		// Closable makes the panel raise the main collider in openPopup, lower it in close, and be
		// closed by IngamePanelManager.closeOpenedPanel.
		SetOption( Options.Closable );

		// Taken from the game, but the number of slots stays SLOT_MAX_COUNT.
		maxCount  = Ingame.inst.game.MaxMemoryItemCount;
		
		// 최대 갯수 만큼 배열 생성 
		RememberBox = new RememberBoxStruct[ SLOT_MAX_COUNT ];

		// 마커객체 최대 갯수 만큼 찾아내기 
		for( int i=0; i< SLOT_MAX_COUNT; i++ )
        {
			// Child names run from Box_01 to Box_04 as i goes from 0 to 3.
			RememberBox[ i ] = new RememberBoxStruct( transform.FindChild("Remember_Box_Grid/Box_0" + ( i + 1 )) );
		}

		InitRememberBox( maxCount );
	}

    // 초기화
    private void InitRememberBox(int maxBoxCnt)
    {
        maxCount = maxBoxCnt;

        for ( int i = 0; i < SLOT_MAX_COUNT; i++ )
        {
            RememberBox[i].SetBoxType( RememberBoxType.EMPTY );
        }
    }	
    
	// 메인 함수에서 오는 데이터 적용 
	public void SetRememberBox( List<FieldItem> _Item )
	{
		if ( _Item == null || _Item.Count <= 0 )
		{			
			Ingame_Panel<Ingame_Basic>.inst.SetRememberButton( false, 0 );
		}
		else
		{
			Ingame_Panel<Ingame_Basic>.inst.SetRememberButton( true, _Item.Count);
		}
		
		// 카운트 적용 
		curCount = _Item != null ? _Item.Count : 0;
		
		// 컨테이너 묶음 [ 4개의 [0] ~ [3] ]
		for( int i=0; i<SLOT_MAX_COUNT; i++ )
		{
			if( _Item != null && i < _Item.Count )
				RememberBox[ i ].SetRememberItem( _Item[ i ] );
			else
				RememberBox[ i ].SetRememberItem( null );
		}
    }	
    
	//외부에서 보관중인 아이템 개수 확인 가능 
	public int GetRememberCount() { return curCount; }

	// 클리어 화면 작동 
	public void ClearRememberBox()
	{
		Ingame_Panel<Ingame_Basic>.inst.SetRememberButton( false, 0 );

		for( int i=0; i<this.RememberBox.Length; i++ )
        {
			RememberBox[i].SetRememberItem( null );
		}
	}
	 
	//보관함의 아이템을 클릭했을 시, 작동
	public void RememberSearch( GameObject _Target ) 
	{
		//아이템의 이름 [Remember_1] , [Remember_2] 를 분리함 
		rememberSplitName   = _Target.transform.parent.name.Split( '_' );
		// The parent name is split at '_', so "Remember_2" gives 2 and selects slot index 1.
		int rememberCount   = -1;

		// int인지 확인 
		try
		{
			// A name without '_' throws IndexOutOfRangeException on the index; it is logged and
			// rememberCount stays -1, so nothing is searched.
			int.TryParse( rememberSplitName[1], out rememberCount );

		} catch( Exception e ) { ArchLogger.Error(e.ToString()); }

		// 맞는 값이 들어온 경우
		if( rememberCount != -1 )
		{
			this.RememberBox[rememberCount-1].SendItemSearch();			
		}
	}
	
	// 기억자 아이템 클릭 키워드 발동 [ Remember Box Button properties ]
	public void OnClickRememberItem( GameObject go )
	{
        ArchLogger.Debug("[OnClickRemmeberItem]");

        // A resting player ends the rest before the item is used.
        if (MonoBehaviourInstance<CastingUI>.inst.GetRestStatus())
        {
            Ingame_Socket.Instance.EndRest();
        }
        
        // The search runs before close; closing this closable panel also lowers the main collider.
        this.RememberSearch( go );

        //패널 종료시키기 
        this.close();
	}
}
