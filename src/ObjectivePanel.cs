using UnityEngine;

public class ObjectivePanel : MonoBehaviour
{
    public tk2dTextMesh _nameText;
    public tk2dSprite _statusSprite;
    public string incompleteSpriteName = "Objective_Incomplete";
    public string completeSpriteName = "Objective_Complete";

    public Objective objective;

    public void InitialiseToObjective(Objective toObjective)
    {
        objective = toObjective;
        _nameText.SetText(objective.ObjectiveName);
        _statusSprite.SetSpriteTo(incompleteSpriteName);
    }

    public void CheckStatus(LevelStatTracker tracker)
    {
        if (!objective.IsObjectiveComplete(tracker))
        {
            return;
        }

        _statusSprite.SetSpriteTo(completeSpriteName);
        _nameText.color = Color.green;
        _nameText.Commit();
        iTween.PunchScale(gameObject, iTween.Hash("amount", Vector3.one * 0.3f, "time", 0.5f));
    }
}
