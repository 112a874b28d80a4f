/*
 * A list item bound to a prop config; when its value changes, the view is left as it is.
 */
using UnityEngine;

public class DropContentItem : ItemInterator<PropConfig>
{
    public override void OnValueChanged(PropConfig value)
    {

    }
}
