/*
 * Unit status text table as a ScriptableObject: named sheets whose rows carry an id, a name, a
 * description and a spoken line.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class Entity_UnitStatusDataScript : ScriptableObject {
	public List<Entity_UnitStatusDataScript.Sheet> sheets = new List<Entity_UnitStatusDataScript.Sheet>();
	
	[Serializable]
	public class Sheet {
		public string name = string.Empty;
		public List<Param> list = new List<Param>();
	}
	
	[Serializable]
	public class Param {
		public int	id;
		public string	name;
		public string	about;
		/// <summary>
		/// EvaluationManager treats the value "non" here as having no line to append.
		/// </summary>
		public string	serif;

	}
}
