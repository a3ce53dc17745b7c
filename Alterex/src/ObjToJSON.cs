/*
 * Thin wrappers over Newtonsoft.Json: serialize to indented JSON, or deserialize from the ToString
 * text of any object.
 */
using Newtonsoft.Json;

namespace Alterex {
	public static class ObjToJson {
		public static object parserToSerialize(object obj) {
			return JsonConvert.SerializeObject(obj, Formatting.Indented);
		}
		public static T parserToDeserialize<T>(object obj) {
			return JsonConvert.DeserializeObject<T>(obj.ToString());
		}
	}
}
