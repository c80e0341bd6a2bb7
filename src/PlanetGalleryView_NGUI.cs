/*
 * Builds a scrollable NGUI gallery of planet thumbnails by copying each stage's planet object into
 * a grid, then keeps the centered planet animated and tracked as the player scrolls. manualInit
 * clears the grid and starts a coroutine that adds one planet per frame. Only when that coroutine
 * ends does it set IsPlanetLoaded, hook the scroll-view callbacks and center on the furthest
 * reached planet. The drag, momentum and stop handlers share mCenterPC and mDragMovingPC, which
 * getCurrentCenterPlanetStage reads to report the stage under the center.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

public class PlanetGalleryView_NGUI : MonoBehaviour
{
	#region Object

	[SerializeField] protected	UIGrid					mainGrid;

	private	List<int>									m_PlanetIndexList;
	private	List<PlanetControl>							m_PlanetList;

	private bool										mPlanetLoaded = false;

	private int											centerPlanetIdx = -1;

	private UICenterOnChild 							mCeterChildCache;
	private UIScrollView								mScrollView;

	private PlanetControl								mCenterPC;
	private PlanetControl								mDragMovingPC;

	public Action onCallDragMove;

	public bool IsPlanetLoaded { get { return mPlanetLoaded; } }

	/// <summary>
	/// Maps reachStage to a list position in steps of five: 12 gives (12-2)/5-1 = 1, 10 also gives
	/// 1, and anything up to 5 gives 0.
	/// </summary>
	private int ReachedPlanetIndex
	{
		get { return gameData.userData.reachStage > 5 ? ((gameData.userData.reachStage - (gameData.userData.reachStage % 5)) / 5 - 1) : 0; }
	}

	public PlanetControl GetCenterPC
	{
		get { return mCenterPC; }
	}

	public PlanetControl GetDragMovingPC
	{
		get { return mDragMovingPC; }
	}

	#endregion


	#region Unity event functions

	void Awake()
	{
	}

	void Start()
	{
		registerGameFlowDelegator();
	}

	#endregion

	private void registerGameFlowDelegator()
	{
		// A restart drops the planet recorded during momentum so a stale reference is not
		// reported.
		gameFlow.restartGame		+= (() =>	{ mDragMovingPC = null; });
	}


	#region manualInit

	/// <summary>
	/// Leaves IsPlanetLoaded false and builds nothing if the stage manager or grid is missing;
	/// otherwise it empties the grid and lists before reloading.
	/// </summary>
	public void manualInit()
	{
		if (gameGlobal.stageManager == null)
		{
			mPlanetLoaded = false;
			return;
		}

		if (mainGrid == null)
		{
			mPlanetLoaded = false;
			return;
		}

		m_PlanetIndexList = new List<int>();
		m_PlanetList = new List<PlanetControl>();

		NGUITools.DestroyChildren(mainGrid.transform);
		makeSmallPlanetObjects();
	}

	void makeSmallPlanetObjects()
	{
		// Coroutines cannot start on an inactive GameObject, so the object is activated first.
		if (!this.gameObject.activeSelf)
			this.gameObject.SetActive(true);

		StartCoroutine(CRT_ManualInit_LoadPlanet());
	}

	IEnumerator CRT_ManualInit_LoadPlanet()
	{
		// Waits one frame before copying stage objects.
		yield return null;

		for (int i = 1; i <= gameConfig.stage.FinalStage; ++i)
		{
			var planet_name = "planet_" + i;

			Transform _planet_obj = null;
			if (gameGlobal.stageManager == null)
			{
				break;
			}

			// Stage i must be a key in GDicStages; stages without a planet_i child or a
			// PlanetControl are skipped, so list positions follow only the planets that were
			// added.
			_planet_obj = gameGlobal.stageManager.GDicStages[i].transform.Find(planet_name);
			if (_planet_obj == null)
			{
				continue;
			}

			if (_planet_obj.gameObject.GetComponent<PlanetControl>() == null)
			{
				continue;
			}

			int _ngui_layer = LayerMask.NameToLayer("NGUI");
			var _widget = NGUITools.AddChild(mainGrid.gameObject, _ngui_layer);
			if (_widget == null)
			{
				continue;
			}

			var uw = _widget.AddComponent<UIWidget>();
			uw.width		= 300;
			uw.height		= 400;
			// Keeps the text after the first underscore, so planet_7 yields PlanetWidget_7.
			uw.name			= "PlanetWidget_" + _planet_obj.name.Substring(_planet_obj.name.IndexOf("_") + 1);

			var _go = NGUITools.AddChild(_widget, _planet_obj.gameObject, _ngui_layer);
			if (_go == null)
			{
				continue;
			}

            // Game-only behaviour and the polygon shape are replaced by a fixed 5x5 trigger box so
            // the copy only takes gallery input.
            if (_go.GetComponent<B2_Block>() != null)
            {
                UnityEngine.Object.Destroy(_go.GetComponent<B2_Block>());
            }

            //   [ add - collider ]
            var b2d = _go.AddComponent<BoxCollider2D>();
            if (b2d != null)
			{
				b2d.enabled				= true;

				b2d.size				= new Vector2(5f, 5f);
				b2d.isTrigger			= true;
			}

			PolygonCollider2D pc2d = _go.GetComponent<PolygonCollider2D>();
			if (pc2d != null)
			{
				Destroy(pc2d);
			}

			NGUITools.SetChildLayer(_go.transform, _ngui_layer);

			PlanetControl _pc = _go.GetComponent<PlanetControl>();
			if (_pc == null)
			{
				Destroy(_go);
				continue;
			}

			// Gallery copies start masked; resetToReachedPlanet later unmasks the reached ones.
			_pc.deleteBossHpBarObject_forGallery();

			if (_pc.title == "PLANET_DESERT_5")
			{
				_go.transform.localPosition = new Vector3(_go.transform.localPosition.x, -38, _go.transform.localPosition.z);
            }

			if (_go.GetComponent<UIDragScrollView>() == null)
			{
				//	if not this parts => die !!!
				_go.AddComponent<UIDragScrollView>();
			}

			// Enlarges the copy to suit the 300x400 widget.
			_go.transform.localScale = new Vector3(60f, 60f, 1f);

			_pc.changeTo_MaskedStatus(true);

			m_PlanetList.Add(_pc);
			m_PlanetIndexList.Add(i);

			// The grid is re-laid out and the loop waits a frame after every planet, so entries
			// appear one at a time.
			mainGrid.Reposition();
			yield return new WaitForEndOfFrame();
		}

		// Scroll callbacks are wired only after all planets exist, so handlers never see a
		// half-built grid.
		centerPlanetIdx = ReachedPlanetIndex;

		mPlanetLoaded = true;

		mScrollView						= GetComponent<UIScrollView>();

		mScrollView.onDragStarted		= onDragStarted_ofScrollView;
		mScrollView.onStoppedMoving		= onStoppedMoving_ofScrollView;
		mScrollView.onMomentumMove		= onMomentumMove_ofScrollView;

		resetToReachedPlanet(gameData.userData.reachStage);
	}
	#endregion


	#region IF functions

	/// <summary>
	/// Uses the same five-stage formula as ReachedPlanetIndex, so 17 centers on position (17-2)/5-1
	/// = 2; an index past the list end skips centering but still enables the component.
	/// </summary>
	public void scrollToPlanet(int planetIndex_)
	{
		// Stops the current planet's animation before moving away from it.
		onDragStarted_ofScrollView();

		int goal_idx = 0;
		if (planetIndex_ > 5)
		{
			goal_idx = ((planetIndex_ - (planetIndex_ % 5)) / 5 - 1);
		}

		UICenterOnChild child = mainGrid.GetComponent<UICenterOnChild>();
		if (child)
		{
			child.onFinished = onCenteringFinished;
			mCeterChildCache = child;
			if (m_PlanetList != null && m_PlanetList.Count > goal_idx)
			{
				child.CenterOn(m_PlanetList[goal_idx].transform);
			}
			child.enabled = true;
		}
	}

	/// <summary>
	/// Re-enables colliders, hides boss HP bars, and unmasks every planet up to ReachedPlanetIndex
	/// while masking the rest, then centers on the reached one.
	/// </summary>
	public void resetToReachedPlanet(int planetIdx_)
	{
		for (int i = 0; i < m_PlanetList.Count; i++)
		{
			Collider2D planetCollider = m_PlanetList[i].GetComponent<Collider2D>();
			if (planetCollider && !planetCollider.enabled)
			{
				planetCollider.enabled = true;
			}

			var bb = m_PlanetList[i].GetComponent<Boss_Block>();
			if (bb != null)
			{
				bb.showHPBar(false);
			}

			if (i > ReachedPlanetIndex)
			{
				m_PlanetList[i].changeTo_MaskedStatus(true);
			}
			else
			{
				m_PlanetList[i].changeTo_MaskedStatus(false);
			}
        }

        UICenterOnChild child = mainGrid.GetComponent<UICenterOnChild>();
        if (child)
        {
            child.onFinished = onCenteringFinished;
            mCeterChildCache = child;
            if (m_PlanetList != null && m_PlanetList.Count > ReachedPlanetIndex)
            {
                child.CenterOn(m_PlanetList[ReachedPlanetIndex].transform);
            }
            child.enabled = true;
        }
	}

	#endregion

	#region Event Handler

	/// <summary>
	/// The cache is cleared on the first call, so later calls do nothing until another centering is
	/// requested; it then starts the animation on the centered planet.
	/// </summary>
	void onCenteringFinished()
	{
		if (mCeterChildCache)
		{
			mCeterChildCache.enabled = false;
			mCeterChildCache = null;

			//	...center-child event...
			UICenterOnChild child = mainGrid.GetComponent<UICenterOnChild>();
			if (child)
			{
				child.enabled = true;
				onStoppedMoving_ofScrollView();
			}
		}
	}

	void onDragStarted_ofScrollView()
	{
		if (mCenterPC != null)
		{
			mCenterPC.stopAni();
			mCenterPC = null;
		}
	}

	/// <summary>
	/// Records the planet passing the center while the view coasts and notifies onCallDragMove.
	/// </summary>
	void onMomentumMove_ofScrollView()
	{
		UICenterOnChild child = mainGrid.GetComponent<UICenterOnChild>();
		if (child)
		{
			PlanetControl pc = child.centeredObject.GetComponentInChildren<PlanetControl>();
			if (pc)
			{
				mDragMovingPC = pc;

				if (onCallDragMove != null)
				{
					onCallDragMove();
				}
			}
		}
	}

	/// <summary>
	/// Once movement ends, the centered planet replaces the moving one and starts animating.
	/// </summary>
	void onStoppedMoving_ofScrollView()
	{
		if (mDragMovingPC != null)
		{
			mDragMovingPC		= null;
		}

		UICenterOnChild child = mainGrid.GetComponent<UICenterOnChild>();
		if (child)
		{
			PlanetControl pc = child.centeredObject.GetComponentInChildren<PlanetControl>();
			if (pc)
			{
				pc.playAni();
				mCenterPC = pc;
			}
		}
	}

	public void stop()
	{
		if (mScrollView != null)
		{
			// Simulates a press on the scroll view.
			mScrollView.Press(true);
		}
	}
	#endregion

	#region get/set

	/// <summary>
	/// Prefers the planet under momentum over the resting center and parses the text after the
	/// first underscore, so planet_12 gives 12; returns 0 when neither is set.
	/// </summary>
	public int getCurrentCenterPlanetStage()
	{
		int retStage = 0;

		string _name = string.Empty;

		if (mDragMovingPC != null)
		{
			_name = mDragMovingPC.gameObject.name;
			_name = _name.Substring(_name.IndexOf("_") + 1);
			retStage = int.Parse(_name);
		}
		else if (mCenterPC != null)
		{
			_name = mCenterPC.gameObject.name;
			_name = _name.Substring(_name.IndexOf("_") + 1);
			retStage = int.Parse(_name);
		}

		return retStage;
	}
	#endregion
}
