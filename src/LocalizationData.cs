/*
 * One key's translations; the constructor creates data empty.
 */
using System.Collections.Generic;

public class LocalizationData {
	public string key;
	public Dictionary<string, string> data;

	public LocalizationData() {
		data = new Dictionary<string, string>();
	}
}
