using System.Collections.Generic;
using GalriTia.Common.Base;
using Microsoft.Win32;

namespace GalriTia.Common.Shell
{
	/// <summary>
	/// Writes and removes the definitions given to Initialize under Software\Classes of the current
	/// user (HKCU) or of the machine (HKLM). A definition with a Name gets the extension key pointing
	/// to its ProgID, the ProgID with description and icon, and the verb below it; one without a Name
	/// adds its verb under SystemFileAssociations\.ext, leaving the type's own ProgID alone.
	/// </summary>
	public class FileAssociationHelper : Singleton<FileAssociationHelper>
	{
		#region Fields

		private const string ClassesKeyName = @"Software\Classes";

		private readonly List<FileAssociationDefinition> _definitions = new List<FileAssociationDefinition>();

		#endregion

		#region Methods

		public void Initialize(IEnumerable<FileAssociationDefinition> definitions)
		{
			_definitions.Clear();
			_definitions.AddRange(definitions);
		}

		public bool IsDefinitionInRegistry(bool currentUser, FileAssociationDefinition definition)
		{
			using (RegistryKey classes = GetRootKey(currentUser).OpenSubKey(ClassesKeyName))
			{
				if (classes == null)
					return false;

				if (definition.Name != null)
				{
					using (RegistryKey extension = classes.OpenSubKey(GetExtensionKeyName(definition)))
					{
						if (extension == null || extension.GetValue(null) as string != definition.Name)
							return false;
					}
				}

				using (RegistryKey command = classes.OpenSubKey(GetVerbKeyName(definition) + @"\command"))
					return command != null;
			}
		}

		public void RegisterFileAssociation(bool currentUser)
		{
			// Machine-wide keys need admin rights: the program is started again elevated with the
			// matching switch (queued while an ElevatedLauncherArgumentQueueScope is open).
			if (!currentUser && !Singleton<ElevatedLauncherHelper>.Instance.IsAdmin)
			{
				Singleton<ElevatedLauncherHelper>.Instance.Run("--registerFileAssociations");
				return;
			}

			using (RegistryKey classes = GetRootKey(currentUser).CreateSubKey(ClassesKeyName))
			{
				foreach (FileAssociationDefinition definition in _definitions)
				{
					if (definition.Name != null)
					{
						using (RegistryKey extension = classes.CreateSubKey(GetExtensionKeyName(definition)))
							extension.SetValue(null, definition.Name);

						using (RegistryKey progId = classes.CreateSubKey(definition.Name))
						{
							if (definition.Description != null)
								progId.SetValue(null, definition.Description);

							if (definition.DefaultIcon != null)
								using (RegistryKey icon = progId.CreateSubKey("DefaultIcon"))
									icon.SetValue(null, definition.DefaultIcon);
						}
					}

					using (RegistryKey verb = classes.CreateSubKey(GetVerbKeyName(definition)))
					{
						if (definition.VerbDescription != null)
							verb.SetValue(null, definition.VerbDescription);

						using (RegistryKey command = verb.CreateSubKey("command"))
							command.SetValue(null, definition.Command);
					}
				}
			}
		}

		public void UnRegisterFileAssociation(bool currentUser)
		{
			if (!currentUser && !Singleton<ElevatedLauncherHelper>.Instance.IsAdmin)
			{
				Singleton<ElevatedLauncherHelper>.Instance.Run("--unRegisterFileAssociations");
				return;
			}

			using (RegistryKey classes = GetRootKey(currentUser).OpenSubKey(ClassesKeyName, true))
			{
				if (classes == null)
					return;

				foreach (FileAssociationDefinition definition in _definitions)
				{
					if (definition.Name == null)
					{
						classes.DeleteSubKeyTree(GetVerbKeyName(definition), false);
						continue;
					}

					classes.DeleteSubKeyTree(definition.Name, false);

					// The extension key may also hold entries of others (e.g. the shell extension's
					// thumbnail handler): only the pointer to this ProgID is removed, and the key only
					// when nothing else is left in it.
					string extensionKeyName = GetExtensionKeyName(definition);
					bool isEmpty;
					using (RegistryKey extension = classes.OpenSubKey(extensionKeyName, true))
					{
						if (extension == null || extension.GetValue(null) as string != definition.Name)
							continue;

						extension.DeleteValue(string.Empty, false);
						isEmpty = extension.SubKeyCount == 0 && extension.ValueCount == 0;
					}

					if (isEmpty)
						classes.DeleteSubKey(extensionKeyName, false);
				}
			}
		}

		private static RegistryKey GetRootKey(bool currentUser)
		{
			return currentUser ? Registry.CurrentUser : Registry.LocalMachine;
		}

		private static string GetExtensionKeyName(FileAssociationDefinition definition)
		{
			return "." + definition.Extension.TrimStart('.');
		}

		private static string GetVerbKeyName(FileAssociationDefinition definition)
		{
			return (definition.Name ?? @"SystemFileAssociations\" + GetExtensionKeyName(definition)) + @"\shell\" + definition.Verb;
		}

		#endregion
	}
}
