/*
 * Base list-item view whose Populate only logs until a subclass overrides it.
 */
using UnityEngine;
using Newtonsoft.Json.Linq;

public class ModelConcrete : MonoBehaviour, IModelView {
  public virtual void Populate(JObject model) {
    Debug.Log("Empty populate");
  }
}
