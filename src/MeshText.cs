using UnityEngine;

/// <summary>
/// The pooled damage number: its label shows the number, coloured by kind, where the target
/// appears on the UI camera.
/// </summary>
public class MeshText : MonoBehaviour
{
    public void BuildDamageLabel(int number, FONT_TYPE_ENUM fontType, GameObject target)
    {
        UILabel label = GetComponent<UILabel>();
        label.text = number.ToString();
        switch (fontType)
        {
            case FONT_TYPE_ENUM.font_type_playerCriticalDamageNumber:
                label.color = Color.yellow;
                break;
            case FONT_TYPE_ENUM.font_type_playerSkillDamageNumber:
                label.color = Color.blue;
                break;
            case FONT_TYPE_ENUM.font_type_playerTakeDamageNumber:
                label.color = Color.red;
                break;
            default:
                label.color = Color.white;
                break;
        }
        transform.position = FontCreate.Instance.ScreenToWorldPoint(FontCreate.Instance.WorldToScreenPoint(target.transform.position));
    }
}
