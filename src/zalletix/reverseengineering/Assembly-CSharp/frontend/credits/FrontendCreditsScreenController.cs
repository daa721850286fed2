/*
 * Runs a scrolling credits roll built from CreditsData. ShowScreen resets state, prepares one
 * pooled title per section and starts a coroutine that calls DoScroll every frame until HideScreen
 * clears m_shouldScroll; the pooled objects are then released. Each frame DoScroll reads input to
 * pause, fast-forward or rewind, eases the speed toward its target, then moves the name rows,
 * clamps the titles through their constraints, drops rows that have left the view and fills the
 * leading edge with new rows. m_names stays in roll order, so rows are only removed or added at
 * its two ends.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class FrontendCreditsScreenController : UiMenuScreenController 
{
    /// <summary>
    /// Parent of the name rows; CreateName splits its width into columns.
    /// </summary>
    [SerializeField] private RectTransform m_contentNameTransform = null;
    /// <summary>
    /// Parent of the titles; its rect height is the upper edge where names are removed while
    /// scrolling forward and stop being added while scrolling back.
    /// </summary>
    [SerializeField] private RectTransform m_contentTitleTransform = null;
    /// <summary>
    /// Its position, converted into the title content's space, becomes the upper limit for a title.
    /// </summary>
    [SerializeField] private RectTransform m_fadeTopTransform = null;
    [SerializeField] private CreditsData m_creditsData = null;           
	[SerializeField] private GameObject m_titlePrefab = null;
	/// <summary>
	/// Extra vertical space before each section, and the margin below zero used to decide when rows
	/// are added or removed at the bottom.
	/// </summary>
	[SerializeField] private float m_sectionGap = 0.0f;
	[SerializeField] private GameObject m_namePrefab = null;
	/// <summary>
	/// Base speed in local units per second; positive values raise names in y so later names come
	/// into view.
	/// </summary>
	[SerializeField] private float m_scrollSpeed = 0.0f;
    [SerializeField] private GameObject m_controlPanel = null;
    /// <summary>
    /// Seconds the control panel stays shown after the last input that showed it.
    /// </summary>
    [SerializeField] private float m_controlPanelDisplayTime = 2.0f;
    /// <summary>
    /// Multipliers picked by m_currentPlaybackSpeedIndex. With 3 entries the index runs from -3 to
    /// 2: 0..2 read the entry directly, and -1..-3 read entries 0..2 negated.
    /// </summary>
    [SerializeField] private float[] m_fastForwardMultipliers = null;
    [SerializeField] private bool m_shouldLoadToFrontend = false;

    /// <summary>
    /// Toggled by the pause button; not reset by ShowScreen.
    /// </summary>
    private bool m_isPaused = false;
    /// <summary>
    /// 0 means the first multiplier; positive values fast-forward, negative values rewind.
    /// </summary>
    private int m_currentPlaybackSpeedIndex = 0;
    /// <summary>
    /// Eased toward the target every frame; its sign picks the direction used by constraints,
    /// removal and addition.
    /// </summary>
    private float m_currentScrollSpeed = 0.0f;

    private Animator m_controlPanelAnimator = null;
    /// <summary>
    /// Hash of the animator's "show" bool, filled in Start.
    /// </summary>
    private int m_showHash = -1;
    /// <summary>
    /// Seconds left before the panel hides; zero or less means no countdown is running.
    /// </summary>
    private float m_controlDisplayCountdown = 0.0f;



	/// <summary>
	/// One pooled text object for one name; a row with several columns holds one NameItem per
	/// column, with consecutive name indices.
	/// </summary>
	public class NameItem
	{
		public PoolableGameObject m_poolableGameObject = null;
		public int m_sectionIndex = 0;
		public int m_nameIndex = 0;
	}

	public enum TitleConstraintOperation
	{
		LessThanOrEqual,
		GreaterThanOrEqual,
	};

	/// <summary>
	/// Clamps a title's y to a transform's local y plus m_transformOffset, or to the offset alone
	/// when the transform is null. ApplyConstraints swaps the sense of the operation when the speed
	/// is negative.
	/// </summary>
	public class TitleConstraint
	{
		public Transform m_constrainToTransform = null;
		public float m_transformOffset = 0.0f;
		public TitleConstraintOperation m_operation = TitleConstraintOperation.LessThanOrEqual;
	};

	/// <summary>
	/// One per section, reused for the whole roll; its constraints are rebuilt when that section's
	/// first name is added at the bottom.
	/// </summary>
	public class TitleItem
	{
		public PoolableGameObject m_poolableGameObject = null;
		public List<TitleConstraint> m_constraints = null;
	};
	
	/// <summary>
	/// Rows in roll order: index 0 is the highest name, the last entry the lowest.
	/// </summary>
	private List<NameItem> m_names = null;
	private TitleItem[] m_titles = null;

	/// <summary>
	/// Set when the last remaining name is removed while scrolling forward; cleared when rows are
	/// added at the top.
	/// </summary>
	private bool m_hasReachedBottom = false;
	/// <summary>
	/// True at the start and when the last name is removed while scrolling back; cleared when rows
	/// are added at the bottom.
	/// </summary>
	private bool m_hasReachedTop = false;
	private float m_titleHeight = 0.0f;
	private float m_nameHeight = 0.0f;
	private bool m_shouldScroll = false;



    /// <summary>
    /// When set to true, ExitCredits returns to the hub instead of popping this screen.
    /// </summary>
    public bool ShouldLoadToFrontend
    {
        set
        {
            m_shouldLoadToFrontend = value;
        }
    }


	/// <summary>
	/// Caches the animator and hash and sizes m_titles to the section count; the section count must
	/// not change after this.
	/// </summary>
	protected override void Start()
	{
        m_controlPanelAnimator = m_controlPanel.GetComponent<Animator>();
        m_showHash = Animator.StringToHash("show");

        m_names = new List<NameItem>();
		m_titles = new TitleItem[m_creditsData.m_sections.Length];
		
		base.Start();
	}
	
	public override void ShowScreen(bool isNavigationForward)
	{
        m_currentPlaybackSpeedIndex = 0;
        m_currentScrollSpeed = 0.0f;
		m_hasReachedBottom = false;
		// With m_hasReachedTop true and no names, AddNewNamesAtBottom treats the empty list as the
		// initial pass and places the first row.
		m_hasReachedTop = true;
		
		base.ShowScreen(isNavigationForward);

        ShowControlPanel();
        InitialiseTitles();

		// Both heights come from the prefabs and are used for row spacing and title offsets.
		m_titleHeight = m_titlePrefab.GetComponent<RectTransform>().rect.height;
		m_nameHeight = m_namePrefab.GetComponent<RectTransform>().rect.height;
		m_shouldScroll = true;

		StartCoroutine(Scroll());
	}

	public override void HideScreen(bool isNavigationForward)
	{
		// The coroutine sees this on its next resume, leaves its loop and releases the pooled
		// objects.
		m_shouldScroll = false;
		
		base.HideScreen(isNavigationForward);
	}
	
	/// <summary>
	/// Takes one pooled title per section, parents it to the title content and keeps it hidden
	/// until its section's first name is added.
	/// </summary>
	private void InitialiseTitles()
	{
		for(int sectionIndex = 0; sectionIndex < m_titles.Length; sectionIndex++)
		{
			m_titles[sectionIndex] = new TitleItem();
			m_titles[sectionIndex].m_poolableGameObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(m_titlePrefab);
			m_titles[sectionIndex].m_constraints = new List<TitleConstraint>();

			LocalisationHelper helper = m_titles[sectionIndex].m_poolableGameObject.GetComponent<LocalisationHelper>();
			if(helper != null)
			{
				// Title text uses localisation index section + 1, so section 0 reads entry 1.
				helper.textIndex = sectionIndex + 1;
				helper.UpdateText();
			}

			m_titles[sectionIndex].m_poolableGameObject.transform.SetParent(m_contentTitleTransform.transform, false);
			m_titles[sectionIndex].m_poolableGameObject.transform.localPosition = Vector3.zero;
			m_titles[sectionIndex].m_poolableGameObject.transform.localScale = Vector3.one;
			m_titles[sectionIndex].m_poolableGameObject.gameObject.SetActive(false);
		}
	}

	private void ReleaseTitles()
	{
		for(int sectionIndex = 0; sectionIndex < m_titles.Length; sectionIndex++)
		{
			// The null check lets the release run again without touching slots already returned.
			if(m_titles[sectionIndex] != null)
			{
				m_titles[sectionIndex].m_poolableGameObject.ReturnToPool();
				m_titles[sectionIndex] = null;
			}
		}
	}

	/// <summary>
	/// Returns every pooled name and empties m_names; title constraints are not touched here.
	/// </summary>
	private void ReleaseNames()
	{
		while(m_names.Count > 0)
		{
			PoolableGameObject poolableGameObject = m_names[0].m_poolableGameObject;
			poolableGameObject.ReturnToPool();
			
			m_names.RemoveAt(0);
		}
	}
	
	/// <summary>
	/// One step per rendered frame; cleanup runs only after m_shouldScroll turns false.
	/// </summary>
	private IEnumerator Scroll()
	{
		while(m_shouldScroll)
		{
            DoScroll();

            yield return null;
		}

        HideControlPanel();
        ReleaseTitles();
        ReleaseNames();
	}

    /// <summary>
    /// Order matters: pause state, then speed index, then target speed and easing, then the exit
    /// decision, then panel and rows, and cancel last.
    /// </summary>
    private void DoScroll()
    {
        Rewired.Player input = SystemManager.instance.GetInput(PlayerType.AnyInput);

        if (!m_isPaused)
        {
            // Pause only enters the paused state here; while paused, confirm or pause resumes at
            // normal speed.
            if (input.GetButtonDown((int)rewiredActions.ui.pause))
            {
                m_isPaused = true;
            }
        }
        else
        {
            bool isUnpause = (input.GetButtonDown((int)rewiredActions.ui.menuConfirm) || input.GetButtonDown((int)rewiredActions.ui.pause));
            if (isUnpause)
            {
                m_isPaused = false;
                m_currentPlaybackSpeedIndex = 0;
            }
        }

        if (!m_isPaused)
        {
            if (input.GetButtonDown((int)rewiredActions.ui.navigateRight))
            {
                m_currentPlaybackSpeedIndex++;
                // Clamped to the last multiplier, so extra presses do nothing.
                m_currentPlaybackSpeedIndex = Mathf.Min(m_currentPlaybackSpeedIndex, m_fastForwardMultipliers.Length - 1);
            }
            else if (input.GetButtonDown((int)rewiredActions.ui.navigateLeft))
            {
                m_currentPlaybackSpeedIndex--;
                // Clamped at -Length, the most negative index with a matching entry.
                m_currentPlaybackSpeedIndex = Mathf.Max(m_currentPlaybackSpeedIndex, -m_fastForwardMultipliers.Length);
            }
        }

        float newScrollSpeed;
        if (m_isPaused)
        {
            newScrollSpeed = 0.0f;
        }
        else
        {
            bool isRewind = (m_currentPlaybackSpeedIndex < 0);
            if (isRewind)
            {
                // Maps -1 to entry 0 and -2 to entry 1, negated so the roll moves back. Example:
                // speed 50, multipliers {1, 2}, index -2 gives -100.
                newScrollSpeed = m_scrollSpeed * -m_fastForwardMultipliers[-(m_currentPlaybackSpeedIndex + 1)];
            }
            else
            {
                newScrollSpeed = m_scrollSpeed * m_fastForwardMultipliers[m_currentPlaybackSpeedIndex];
            }
        }
        // Moves 20% of the remaining difference each frame. Example: from 0 toward 100 the speed
        // reads 20, 36, 48.8 on successive frames.
        m_currentScrollSpeed = Mathf.Lerp(m_currentScrollSpeed, newScrollSpeed, 0.2f);

        bool exit = false;
        // At the top, or on confirm, the speed index returns to 0 so rewinding stops; exit at the
        // bottom is checked only when neither applies.
        if ((m_hasReachedTop) || (input.GetButtonDown((int)rewiredActions.ui.menuConfirm)))
        {
            m_currentPlaybackSpeedIndex = 0;
        }
        else if (m_hasReachedBottom)
        {
            exit = true;
        }

        UpdateControlPanel();
        UpdateNamesAndTitles();

        // Cancel ends the credits on any frame, even while paused.
        if (input.GetButtonDown((int)rewiredActions.ui.menuCancel))
        {
            exit = true;
        }

        if (exit)
        {
            ExitCredits();
        }
    }

    private void ExitCredits()
    {
        if (m_shouldLoadToFrontend)
        {
            DestroyableMonoBehaviourSingleton<LevelLoader>.instance.ReturnToHub();
        }
        else
        {
            m_menuController.PopScreen(this, false);
        }

        // Clears the UI selection after leaving.
        UnityEngine.EventSystems.EventSystem.current.SetSelectedGameObject(null);
    }

    private void ShowControlPanel()
    {
        // Restarts the countdown even when the panel is already shown.
        m_controlDisplayCountdown = m_controlPanelDisplayTime;
        m_controlPanelAnimator.SetBool(m_showHash, true);
    }

    private void HideControlPanel()
    {
        m_controlDisplayCountdown = 0.0f;
        m_controlPanelAnimator.SetBool(m_showHash, false);
    }

    /// <summary>
    /// Speed and confirm inputs show the panel again; the countdown uses Time.deltaTime and hides
    /// the panel when it reaches zero.
    /// </summary>
    private void UpdateControlPanel()
    {
        Rewired.Player input = SystemManager.instance.GetInput(PlayerType.AnyInput);

        bool showControlPanel = (input.GetButtonDown((int)rewiredActions.ui.menuConfirm)) ||
                                (input.GetButtonDown((int)rewiredActions.ui.navigateRight)) ||
                                (input.GetButtonDown((int)rewiredActions.ui.menuConfirm)) ||
                                (input.GetButtonDown((int)rewiredActions.ui.navigateLeft));
        if(showControlPanel)
        {
            ShowControlPanel();
        }

        if(m_controlDisplayCountdown > 0.0f)
        {
            m_controlDisplayCountdown -= Time.deltaTime;
            if(m_controlDisplayCountdown <= 0.0f)
            {
                HideControlPanel();
            }
        }
    }

    /// <summary>
    /// Rows are moved first, so removal and addition test the positions for this frame.
    /// </summary>
    private void UpdateNamesAndTitles()
    {
        ScrollNamesAndTitles();
        RemoveFinishedNames();
        AddNewNames();
    }

    private void ScrollNamesAndTitles()
    {
		// At zero speed, or while paused once the speed has eased to zero, the offset is zero and
		// rows stay still.
		Vector3 finalOffset = new Vector3(0.0f, m_currentScrollSpeed * Time.deltaTime, 0.0f);

        for (int nameIndex = 0; nameIndex < m_names.Count; nameIndex++)
        {
			m_names[nameIndex].m_poolableGameObject.transform.localPosition += finalOffset;
        }

        // Runs from the last section to the first, because an earlier title can be constrained to
        // the title after it, which must be placed first.
        for(int sectionIndex = (m_titles.Length - 1); sectionIndex >= 0; sectionIndex--)
        {
			ApplyConstraints(m_titles[sectionIndex]);
        }
    }

	/// <summary>
	/// Applies constraints in list order when scrolling forward and in reverse order when scrolling
	/// back, so the last one applied wins. Example: forward, GreaterThanOrEqual on a name at y -40
	/// with offset 30, and the title at -100, moves the title to -10.
	/// </summary>
	private void ApplyConstraints(TitleItem title)
	{
		bool isScrollingDownward = (m_currentScrollSpeed >= 0.0f);
		Vector3 modifiedLocalPosition = title.m_poolableGameObject.transform.localPosition;
		
		int startConstraintIndex = 0;
		int endConstraintIndex = title.m_constraints.Count;
		int increment = 1;
		if(!isScrollingDownward)
		{
			startConstraintIndex = title.m_constraints.Count - 1;
			endConstraintIndex = -1;
			increment = -1;
		}
		
		for(int titleConstraintIndex = startConstraintIndex; titleConstraintIndex != endConstraintIndex; titleConstraintIndex += increment)
		{
			TitleConstraint titleConstraint = title.m_constraints[titleConstraintIndex];
			
			Vector3 constraintPosition = Vector3.zero;
			if(titleConstraint.m_constrainToTransform != null)
			{
				constraintPosition = titleConstraint.m_constrainToTransform.localPosition;
			}
			constraintPosition.y += titleConstraint.m_transformOffset;
			
			if(titleConstraint.m_operation == TitleConstraintOperation.LessThanOrEqual)
			{
				if(isScrollingDownward)
				{
					if(modifiedLocalPosition.y > constraintPosition.y)
					{
						modifiedLocalPosition.y = constraintPosition.y;
					}
				}
				else
				{
					if(modifiedLocalPosition.y < constraintPosition.y)
					{
						modifiedLocalPosition.y = constraintPosition.y;
					}
				}
			}
			else if(TitleConstraintOperation.GreaterThanOrEqual == titleConstraint.m_operation)
			{
				if(isScrollingDownward)
				{
					if(modifiedLocalPosition.y < constraintPosition.y)
					{
						modifiedLocalPosition.y = constraintPosition.y;
					}
				}
				else
				{
					if(modifiedLocalPosition.y > constraintPosition.y)
					{
						modifiedLocalPosition.y = constraintPosition.y;
					}
				}
			}
		}
		
		title.m_poolableGameObject.transform.localPosition = modifiedLocalPosition;
	}

    /// <summary>
    /// Removes rows from the edge the content is moving away from.
    /// </summary>
    private void RemoveFinishedNames()
    {
        bool isScrollingDownward = (m_currentScrollSpeed >= 0.0f);
        if (isScrollingDownward)
        {
            RemoveFinishedNamesAtTop();
        }
        else
        {
            RemoveFinishedNamesAtBottom();
        }
    }

    /// <summary>
    /// Pops rows from the front while their y is above the content height; removing the last one
    /// marks the bottom as reached.
    /// </summary>
    private void RemoveFinishedNamesAtTop()
    {
		while(m_names.Count > 0)
		{
            NameItem firstNameItem = m_names[0];
            bool shouldRemove = (firstNameItem.m_poolableGameObject.transform.localPosition.y > m_contentTitleTransform.rect.height);
            if(shouldRemove)
            {
				// Drops only the single constraint that points at this name, leaving the title's
				// other limits in place.
				RemoveConstraintsInvolving(firstNameItem, false);
				firstNameItem.m_poolableGameObject.ReturnToPool();
                if (m_names.Count == 1)
                {
                    m_hasReachedBottom = true;
                }
				m_names.RemoveAt(0);
            }
			else
			{
				break;
			}
		}
    }

    /// <summary>
    /// Pops rows from the back while their top (y + m_nameHeight) is below -m_sectionGap; removing
    /// the last one marks the top as reached.
    /// </summary>
    private void RemoveFinishedNamesAtBottom()
    {
		while(m_names.Count > 0)
		{
            NameItem lastNameItem = m_names[m_names.Count - 1];
            bool shouldRemove = ((lastNameItem.m_poolableGameObject.transform.localPosition.y + m_nameHeight) < -m_sectionGap);
            if(shouldRemove)
            {
				RemoveConstraintsInvolving(lastNameItem, true);

                // Losing a section's first name from the bottom hides its title and clears all of
                // that title's constraints.
                if(lastNameItem.m_nameIndex == 0)
                {
                    TitleItem titleItem = m_titles[lastNameItem.m_sectionIndex];
					titleItem.m_constraints.Clear();
					titleItem.m_poolableGameObject.gameObject.SetActive(false);
                }
				
				lastNameItem.m_poolableGameObject.ReturnToPool();
                if (m_names.Count == 1)
                {
                    m_hasReachedTop = true;
                }
				m_names.RemoveAt(m_names.Count - 1);
            }
			else
			{
				break;
			}
		}
    }

    private void AddNewNames()
    {
        bool isScrollingDownward = (m_currentScrollSpeed >= 0.0f);
        if (isScrollingDownward)
        {
            AddNewNamesAtBottom();
        }
        else
        {
            AddNewNamesAtTop();
        }
    }

	/// <summary>
	/// Adds one row per pass until the next row would fall at or below -m_sectionGap. Each row is
	/// placed one scaled name height under the previous one (yOffset -1), with m_sectionGap more
	/// after a section's last name. Example: gap 20 and the last name at -10 give -10 &gt; -20, so
	/// another row is added.
	/// </summary>
	private void AddNewNamesAtBottom()
	{
		bool addedNewRow = false;
        
		do
		{
			addedNewRow = false;

			NameItem lastNameItem;  
			if (m_names.Count > 0)
			{
				lastNameItem = m_names[m_names.Count - 1];
			}
			else
			{
				lastNameItem = null;
			}
			
			bool wasInitialPass = false;
			Vector3 rowPosition;
			if(lastNameItem != null)
			{
				rowPosition = lastNameItem.m_poolableGameObject.transform.localPosition;
				if(lastNameItem.m_nameIndex == m_creditsData.m_sections[lastNameItem.m_sectionIndex].m_names.Length - 1)
				{
					rowPosition.y -= m_sectionGap;
				}
			}
			else
			{
				// With no names, -m_sectionGap never passes the height test, so a row is added
				// only on the initial pass.
				rowPosition = new Vector3(0.0f, -m_sectionGap, 0.0f);
				if(m_hasReachedTop)
				{
					wasInitialPass = true;
				}
			}

			if((rowPosition.y > -m_sectionGap) || wasInitialPass)
			{
				int nextSectionIndex;
				int nextNameIndex;
				if(lastNameItem != null)
				{
					int lastSectionIndex = lastNameItem.m_sectionIndex;
					int lastNameIndex = lastNameItem.m_nameIndex;
					
					nextSectionIndex = lastSectionIndex;
					nextNameIndex = lastNameIndex + 1;
					
					if(nextNameIndex >= m_creditsData.m_sections[lastSectionIndex].m_names.Length)
					{
						nextSectionIndex++;
						nextNameIndex = 0;
					}
				}
				else
				{
					nextSectionIndex = 0;
					nextNameIndex = 0;
				}
				
				if(nextSectionIndex < m_creditsData.m_sections.Length)
				{
					// Fills at most m_numberOfColumns names, stopping early at the end of the
					// section, so a section's last row can be partial.
					for(int i = 0; i < m_creditsData.m_sections[nextSectionIndex].m_numberOfColumns; i++)
					{
						NameItem newItem = CreateName(rowPosition, i, nextSectionIndex, nextNameIndex, -1.0f);
						m_names.Add(newItem);

                        // Only the first column of a section's first row reaches this. The title
                        // is moved to the row and then kept at or above the top of this name and
                        // at or below the fade top.
                        if(nextNameIndex == 0)
                        {
                            TitleItem titleItem = m_titles[nextSectionIndex];
							
							Vector3 titleItemPosition = titleItem.m_poolableGameObject.transform.localPosition;
							titleItemPosition.y = rowPosition.y;
							titleItem.m_poolableGameObject.transform.localPosition = titleItemPosition;

							titleItem.m_constraints.Clear();

							TitleConstraint titleHasReachedContentConstraint = new TitleConstraint();
							titleHasReachedContentConstraint.m_constrainToTransform = newItem.m_poolableGameObject.transform;
							titleHasReachedContentConstraint.m_transformOffset = m_nameHeight * newItem.m_poolableGameObject.transform.localScale.y;
							titleHasReachedContentConstraint.m_operation = TitleConstraintOperation.GreaterThanOrEqual;
							titleItem.m_constraints.Add(titleHasReachedContentConstraint);

							TitleConstraint titleHasReachedContentTopConstraint = new TitleConstraint();							
							Vector3 fadeTop = m_fadeTopTransform.parent.TransformPoint(m_fadeTopTransform.localPosition);
							Vector3 fadeTopInContentLocalPosition = m_contentTitleTransform.InverseTransformPoint(fadeTop);
							titleHasReachedContentTopConstraint.m_transformOffset = fadeTopInContentLocalPosition.y;
							titleHasReachedContentTopConstraint.m_constrainToTransform = null;
							titleHasReachedContentTopConstraint.m_operation = TitleConstraintOperation.LessThanOrEqual;
							titleItem.m_constraints.Add(titleHasReachedContentTopConstraint);

							titleItem.m_poolableGameObject.gameObject.SetActive(true);

							// The previous section's title must stay at least one title height
							// above this one, so the new title pushes it up.
							if (nextSectionIndex > 0) 
							{
								TitleItem previousTitleItem = m_titles[nextSectionIndex - 1];
								
								TitleConstraint previousTitleConstraint = new TitleConstraint();
								previousTitleConstraint.m_constrainToTransform = titleItem.m_poolableGameObject.transform;
								previousTitleConstraint.m_transformOffset = m_titleHeight;
								previousTitleConstraint.m_operation = TitleConstraintOperation.GreaterThanOrEqual;                            
								previousTitleItem.m_constraints.Add(previousTitleConstraint);
							}
						}
						
						nextNameIndex++;
						if (nextNameIndex >= m_creditsData.m_sections[nextSectionIndex].m_names.Length)
						{
							break;
						}
					}
					
					m_hasReachedTop = false;
					
					addedNewRow = true;
				}
			}
		} 
		while (addedNewRow);
	}

    /// <summary>
    /// Adds rows above the first name while the new row's y is below the content height. The row
    /// sits one scaled name height higher, plus m_sectionGap when the first name starts a section.
    /// Stepping back from a section's first name continues at the previous section's last name, and
    /// stops when no earlier section is left.
    /// </summary>
    private void AddNewNamesAtTop()
    {
        bool addedNewRow;

        do
        {
            addedNewRow = false;

            NameItem firstNameItem = null;
            if (m_names.Count > 0)
            {
                firstNameItem = m_names[0];
            }

            if(firstNameItem == null)
            {
                break;
            }

            float firstNameItemHeight = m_nameHeight * firstNameItem.m_poolableGameObject.transform.localScale.y;
            Vector3 rowPosition = firstNameItem.m_poolableGameObject.transform.localPosition;
            rowPosition.y += firstNameItemHeight;
            if (firstNameItem.m_nameIndex == 0)
            {
                rowPosition.y += m_sectionGap;
            }

            if (rowPosition.y < m_contentTitleTransform.rect.height)
            {
                int newSectionIndex = firstNameItem.m_sectionIndex;
                int newNameIndex = (firstNameItem.m_nameIndex - 1);
                if (newNameIndex < 0)
                {
                    newSectionIndex--;
                    if(newSectionIndex >= 0)
                    {
                        newNameIndex = m_creditsData.m_sections[newSectionIndex].m_names.Length - 1;
                    }
                }

                if (newSectionIndex >= 0)
                {
                    // Derives how many names share this row from the name's column. Example: 7
                    // names in 3 columns, last index 6 gives 6 % 3 + 1 = 1 name; index 5 gives 3
                    // names (5, 4, 3).
                    int numberOfColumnsInSection = (newNameIndex % m_creditsData.m_sections[newSectionIndex].m_numberOfColumns) + 1;
                    // Columns are created right to left and each is inserted at the front, so
                    // index 0 ends up as the leftmost name of the top row.
                    for (int i = (numberOfColumnsInSection - 1); i >= 0; i--) 
                    {
                        NameItem newItem = CreateName(rowPosition, i, newSectionIndex, newNameIndex, 0.0f);
                        m_names.Insert(0, newItem);

                        if(newNameIndex == 0)
                        {                            
                            TitleItem titleItem = m_titles[newSectionIndex];
                            
                            TitleConstraint titleHasReachedContentConstraint = new TitleConstraint();
                            titleHasReachedContentConstraint.m_constrainToTransform = newItem.m_poolableGameObject.transform;
                            titleHasReachedContentConstraint.m_transformOffset = m_nameHeight * newItem.m_poolableGameObject.transform.localScale.y;
                            titleHasReachedContentConstraint.m_operation = TitleConstraintOperation.GreaterThanOrEqual;
                            // Inserted at the front so the title's link to its first name comes
                            // before the limits already in the list.
                            titleItem.m_constraints.Insert(0, titleHasReachedContentConstraint);
                        }
                        
                        newNameIndex--;
                        if (newNameIndex < 0)
                        {
                            break;
                        }
                    }
                    
					m_hasReachedBottom = false;
                    
                    addedNewRow = true;
                }
            }
        }
        while (addedNewRow);
    }

	/// <summary>
	/// Centres each column in the name content and scales the text by 1 / columns. Example: width
	/// 900 and 3 columns give a column width of 300, so column 0 sits at x -300 and column 1 at x
	/// 0. yOffset -1 lowers the name by one scaled prefab height, and 0 leaves it on the row.
	/// </summary>
	private NameItem CreateName(Vector3 rowPosition, int columnIndex, int sectionIndex, int nameIndex, float yOffset)
	{
		int numberOfColumns = m_creditsData.m_sections[sectionIndex].m_numberOfColumns;            

		PoolableGameObject poolableObject = DestroyableMonoBehaviourSingleton<GameObjectPooler>.instance.GetPooledGameObject(m_namePrefab);
		
		Text text = poolableObject.GetComponent<Text>();
		if (text != null)
		{
			text.text = m_creditsData.m_sections[sectionIndex].m_names[nameIndex];
		}

		float columnWidth = m_contentNameTransform.rect.width / numberOfColumns;
		float columnHalfWidth = columnWidth / 2.0f;
		float halfWidthOfContentTransform = m_contentNameTransform.rect.width / 2.0f;
		float xPos = ((columnIndex * columnWidth) + columnHalfWidth);
		RectTransform nameTransform = poolableObject.GetComponent<RectTransform>();
		float textScale = 1.0f / numberOfColumns;

		Vector3 newNameRelativeToContentPosition = rowPosition;
		newNameRelativeToContentPosition.x = xPos - halfWidthOfContentTransform;
		newNameRelativeToContentPosition.y += nameTransform.rect.height * textScale * yOffset;

		nameTransform.SetParent(m_contentNameTransform.transform, false);
		nameTransform.localScale = new Vector3(textScale, textScale, textScale);
		nameTransform.localPosition = newNameRelativeToContentPosition;

		NameItem newItem = new NameItem();
		newItem.m_poolableGameObject = poolableObject;
		newItem.m_sectionIndex = sectionIndex;
		newItem.m_nameIndex = nameIndex;

		return newItem;
	}

	/// <summary>
	/// For each title, finds the first constraint pointing at this name's transform. It then either
	/// clears that title's whole list or removes just that entry, and moves on to the next title.
	/// </summary>
	private void RemoveConstraintsInvolving(NameItem item, bool shouldRemoveAll)
	{
		for(int titleIndex = 0; titleIndex < m_titles.Length; titleIndex++)
		{
			if (m_titles[titleIndex].m_constraints != null)
			{
				for(int constraintIndex = 0; constraintIndex < m_titles[titleIndex].m_constraints.Count; constraintIndex++)
				{
					if (m_titles[titleIndex].m_constraints[constraintIndex].m_constrainToTransform == item.m_poolableGameObject.transform)
					{
						if (shouldRemoveAll)
						{
							m_titles[titleIndex].m_constraints.Clear();
						}
						else
						{
							m_titles[titleIndex].m_constraints.RemoveAt(constraintIndex);
						}
						break;
					}
				}
			}
		}
	}
}
