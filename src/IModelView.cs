/*
 * Declares filling an implementer's view from a JSON object model.
 */
using Newtonsoft.Json.Linq;

public interface IModelView
{
	void Populate(JObject model);
}
