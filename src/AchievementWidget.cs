/*
 * Builds one QuestItem row under the grid for each entry in Main.instance.listDailyQuest, and
 * keeps the diamond label in step through Main's UpdateDiamond callback. OnInitProcess creates the
 * rows, then subscribes. OnExitComplete unsubscribes and destroys the rows. The two calls must
 * stay paired, or rows and handlers build up.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The UI logic for AchievementWidget
/// </summary>
public class AchievementWidget : AbstractWidget {

    #region Unity
    [Header("Components")]
    public UIGrid grid;
    public UIScrollView scrollView;

    [Header("Prefab")]
	public GameObject questItemPrefab;

    [Header("Text UI")]
    public UILabel diamondLabel;

    /// <summary>
    /// Holds every spawned row so RemoveAllQuestGo destroys exactly those. It is cleared after they
    /// are destroyed.
    /// </summary>
    private List<GameObject> listQuestGo = new List<GameObject>();
    #endregion

    #region BaseWidget implementation
    public override void OnInitProcess()
    {
        CreateQuestItem();
        // Set only after all rows are added, so the grid lays out the whole set.
        grid.repositionNow = true;

        // Fills the label now, because subscribing alone does not invoke the handler.
        UpdateDiamond();
        Main.instance.UpdateDiamond += UpdateDiamond;
    }

	/// <summary>
    /// Create quest item
    /// </summary>
    private void CreateQuestItem()
    {
        foreach (QuestModel item in Main.instance.listDailyQuest)
        {
            GameObject goQuest = NGUITools.AddChild(grid.gameObject, questItemPrefab);
            QuestItem questItem = goQuest.GetComponent<QuestItem>();
            questItem.Init(item);

            listQuestGo.Add(goQuest);
        }
    }

	/// <summary>
	/// Updates the diamond.
	/// </summary>
	private void UpdateDiamond() {
        diamondLabel.text = Main.instance.HumanReadableValueCount(Main.instance.userData.diamond);
    }
	/// <summary>
	/// Removes all quest go.
	/// </summary>
	private void RemoveAllQuestGo()
	{
        foreach (GameObject go in listQuestGo)
        {
            // PrepareForDestroy runs before NGUITools.Destroy, so each row can release what it
            // holds first.
            go.GetComponent<QuestItem>().PrepareForDestroy();
            NGUITools.Destroy(go);
        }

        listQuestGo.Clear();
    }

	public override void OnExitComplete()
	{
        Main.instance.UpdateDiamond -= UpdateDiamond;
        RemoveAllQuestGo();
	}
    #endregion
}
