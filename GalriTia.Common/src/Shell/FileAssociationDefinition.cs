namespace GalriTia.Common.Shell
{
	/// <summary>
	/// One file association: the ProgID Name (left null to add only a verb to a type the program does
	/// not own), the Extension without leading dot, and the verb with its command line.
	/// </summary>
	public class FileAssociationDefinition
	{
		#region Properties

		public string Name { get; set; }
		public string Extension { get; set; }
		public string Description { get; set; }
		public string Verb { get; set; }
		public string VerbDescription { get; set; }
		public string DefaultIcon { get; set; }
		public string Command { get; set; }

		#endregion
	}
}
