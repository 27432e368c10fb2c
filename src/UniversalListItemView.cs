/*
 * Forwards a JSON model to the assigned ModelConcrete to populate this list item.
 */
using UnityEngine;
using UnityEngine.UI;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class UniversalListItemView : MonoBehaviour
{

    public ModelConcrete viewModel;

    public void Populate(JObject model)
    {
        viewModel.Populate(model);
    }

}
