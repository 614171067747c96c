// Stand-in for SharpShell's COMServerAssociationAttribute (library SharpShell): names the shell items
// (file extensions, or all files and folders) a shell extension server class is registered for.
using System;

namespace SharpShell.Attributes
{
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class COMServerAssociationAttribute : Attribute
    {
        public COMServerAssociationAttribute(AssociationType associationType, params string[] associations)
        {
            AssociationType = associationType;
            Associations = associations;
        }

        public AssociationType AssociationType { get; private set; }

        public string[] Associations { get; private set; }
    }
}
