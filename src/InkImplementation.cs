/*
 * Drives an Ink story through Unity UI. StartStory builds a Story from the assigned text asset,
 * and UpdateStory writes all continuable text into storyText, spawns one button per current choice
 * under buttonBox and updates the clock label from the story's next_time variable. Clicking a
 * choice calls ChoiceSelected, which advances the story and reruns UpdateStory, so each choice
 * rebuilds the whole screen. After each update CheckAchievements reads story variables and sets
 * and saves achievement flags through the manager's _Manager component. StartStory must run before
 * the other methods, since _inkStory is only created there.
 */
using UnityEngine;
using Ink.Runtime;
using UnityEngine.UI;

public class InkImplementation : MonoBehaviour
{
    #region class variables
    [SerializeField]
    TextAsset inkAsset = null;

    [SerializeField]
    public GameObject manager;

    [SerializeField]
    GameObject panel;

    [SerializeField]
    float elementPadding;

    [SerializeField]
    GameObject textBox;

    [SerializeField]
    GameObject buttonBox;

    [SerializeField]
    Text storyText;

    [SerializeField]
    Text timeCounter;

    [SerializeField]
    Text text;

    private Story _inkStory;

    [SerializeField]
    Button button;

    bool storyNeeded;
    #endregion

    public void ResetStory()
    {
        // Only the clock label and the story state are reset here; the displayed text and buttons
        // stay until the next UpdateStory.
        timeCounter.text = "19:59";

        _inkStory.ResetState();
    }

    public void StartStory()
    {
        // Clearing firstPlay keeps the first-time panel hidden on the next OpenMenu, and the next
        // SaveGame writes the cleared flag.
        manager.GetComponent<_Manager>().firstPlay=false;

        // Each start parses a fresh Story, so progress from an earlier run is discarded.
        _inkStory = new Story(inkAsset.text);

        // UpdateStory does nothing unless this flag is set and clears it when done, so every
        // caller that changes the story sets it first.
        storyNeeded = true;

        UpdateStory();
    }

    void UpdateStory()
    {
        if(storyNeeded)
        {
            // The clock only changes for next_time between 2000 and 2011 inclusive; other values
            // leave the previous label.
            if((int)_inkStory.variablesState["next_time"] <= 2011  && (int)_inkStory.variablesState["next_time"] >= 2000 )
            {
                // The last two digits become the minutes: next_time 2007 gives
                // "2007".Substring(2,2) = "07" and the label "20:07".
                timeCounter.text="20:"+_inkStory.variablesState["next_time"].ToString().Substring(2,2);
            }

            // Clears the old passage and buttons so the new text is not appended to them.
            RemoveChildren();

            // Vertical offset for the next button, lowered by 60 per choice: the first button sits
            // at 0, the second at -60, the third at -120.
            float precidingVert = 0.0f;

            // read all the content until we can't continue any more
            while(_inkStory.canContinue)
            {
                // Each Continue returns the next line, and the lines are joined with newlines onto
                // the text cleared by RemoveChildren.
                storyText.text = storyText.text + _inkStory.Continue()+ "\n";
            }

            if (_inkStory.currentChoices.Count > 0)
            {
                for (int i = 0; i < _inkStory.currentChoices.Count; i++)
                {
                    Button choice = Instantiate (button);
                    // Passing false keeps the prefab's local position, rotation and scale under
                    // the new parent instead of keeping its world placement.
                    choice.transform.SetParent (buttonBox.transform, false);

                    choice.transform.Translate (new Vector2(0,precidingVert));

                    // Gets the text from the button prefab and sets it.
                    Text choiceText = choice.GetComponentInChildren<Text> ();
                    choiceText.text = _inkStory.currentChoices[i].text;

                    // Miiiight need this.
                    HorizontalLayoutGroup layoutGroup = choice.GetComponent<HorizontalLayoutGroup> ();

                    // A per-iteration copy lets each listener capture its own index; capturing i
                    // directly would give every button the value i has after the loop.
                    int choiceId = i;
                    // Make the button actually work.
                    choice.onClick.AddListener (delegate {
                        ChoiceSelected(choiceId);
                    });

                    // Lower the next button position by its height.
                    precidingVert-=60;
                }
            }

            // Runs after the new state is shown, so checks see the state reached by the latest
            // choice.
            CheckAchievements();
            // Ensure that this only happens once per story.
            storyNeeded = false;
        }
    }

    void RemoveChildren()
    {
        storyText.text=string.Empty;
        // Children are destroyed from the last index down; Destroy takes effect at the end of the
        // frame, so the child count does not change during the loop.
        int childCount= buttonBox.transform.childCount;
        for(int i= childCount-1 ;i>=0;i--)
        {
            Destroy(buttonBox.transform.GetChild(i).gameObject);
        }

    }

    public void ChoiceSelected(int id)
    {
        // id is the index into currentChoices captured when its button was created.
        _inkStory.ChooseChoiceIndex (id);

        storyNeeded = true;

        UpdateStory();
    }

    public void CheckAchievements()
    {
        // Achievements are checked only at specific next_time values. Each flag is tested first,
        // so it is set at most once, and every newly set flag triggers an immediate SaveGame. The
        // 2007 check stands alone; the 2008, 2010, 2011 and 2012 checks form one chain.
        if((int)_inkStory.variablesState["next_time"]==2007)
        {
            if(!manager.GetComponent<_Manager>().achievements[0] && (int)_inkStory.variablesState["jose_dead"]==1 && (int)_inkStory.variablesState["helena_dead"]==0)
            {
                manager.GetComponent<_Manager>().achievements[0]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
            if(!manager.GetComponent<_Manager>().achievements[5] && (int)_inkStory.variablesState["family_inactive"]==1)
            {
                manager.GetComponent<_Manager>().achievements[5]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
        }
        if((int)_inkStory.variablesState["next_time"]==2008)
        {
            if(!manager.GetComponent<_Manager>().achievements[6] && (int)_inkStory.variablesState["nekane_arrested"]==1)
            {
                manager.GetComponent<_Manager>().achievements[6]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
        } 
        else if((int)_inkStory.variablesState["next_time"]==2010)
        {
            if(!manager.GetComponent<_Manager>().achievements[1] && (int)_inkStory.variablesState["helena_dead"]==1 && (int)_inkStory.variablesState["jose_dead"]==0)
            {
                manager.GetComponent<_Manager>().achievements[1]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
            if(!manager.GetComponent<_Manager>().achievements[2] && (int)_inkStory.variablesState["helena_dead"]==1 && (int)_inkStory.variablesState["jose_dead"]==1)
            {
                manager.GetComponent<_Manager>().achievements[2]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
        }
        else if((int)_inkStory.variablesState["next_time"]==2011)
        {
            if(!manager.GetComponent<_Manager>().achievements[3] && (int)_inkStory.variablesState["nekane_dead"]==1 && (int)_inkStory.variablesState["helena_dead"]==0)
            {
                manager.GetComponent<_Manager>().achievements[3]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
            if(!manager.GetComponent<_Manager>().achievements[7] && (int)_inkStory.variablesState["ekaitz_arrested"]==1)
            {
                manager.GetComponent<_Manager>().achievements[7]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
        }
        else if((int)_inkStory.variablesState["next_time"]==2012)
        {
            // This check and the next test the story variable before the flag, unlike the others;
            // the result is the same.
            if((int)_inkStory.variablesState["ekaitz_dead"]==1 && !manager.GetComponent<_Manager>().achievements[4])
            {
                manager.GetComponent<_Manager>().achievements[4]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
            if((int)_inkStory.variablesState["alejandro_played"]==1 && !manager.GetComponent<_Manager>().achievements[8])
            {
                manager.GetComponent<_Manager>().achievements[8]=true;
                manager.GetComponent<_Manager>().SaveGame();
            }
        }
    }
    
}
