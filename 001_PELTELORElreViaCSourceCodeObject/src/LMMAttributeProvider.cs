/*
 * Supplies the host with a fixed set of documented attributes through IAttributeProvider. A
 * collection initializer fills DOCUMENTED_ATTRIBUTES with name and description pairs, and the
 * constructor wraps each pair in a DocumentedAttribute, stores it in _attributes, and
 * ProvidedAttributes hands that list out. Each attribute produced here accepts any value, reports
 * no required compiler version and declares the global methods scope.
 */
using PELTELOR.ElreVia.Core.Components;
using PELTELOR.ElreVia.LanguageModelUtilities;
using System;
using System.Collections.Generic;
using PELTELOR.ElreVia.Utilities;
using PELTELOR.ElreVia.Core.LanguageModel;
using System.Runtime;

namespace PELTELOR.ElreVia.CSourceCodeObject
{
    [TypeGuid("{27FB23FF-8736-4B76-AC05-C7426165BD38}")]
    class LMMAttributeProvider : IAttributeProvider
    {
		/// <summary>
		/// The initializer syntax calls DocumentedAttributes.Add(string, string) once per braced
		/// pair, so each entry becomes a Tuple of name and description.
		/// </summary>
		readonly DocumentedAttributes DOCUMENTED_ATTRIBUTES = new DocumentedAttributes
        {
            { RTSExportAttributes.ATTRIBUTE_C_SOURCE_EXPORT, "This signature is implemented externally in a C Source Code Module in the application" },
        };

        private LList<IAttribute> _attributes = new LList<IAttribute>();

        public LMMAttributeProvider()
        {
            foreach (var item in DOCUMENTED_ATTRIBUTES)
            {
                _attributes.Add(new DocumentedAttribute(item.Item1, item.Item2));
            }
        }

        #region IAttributeProvider Members

        public IEnumerable<IAttribute> ProvidedAttributes
        {
            get { return _attributes; }
        }

        #endregion
    }



    internal class DocumentedAttributes : List<Tuple<string, string>>
    {
        /// <summary>
        /// This two-argument overload is what lets the collection initializer take a name and a
        /// description per entry.
        /// </summary>
        public void Add(string attribute, string description)
        {
            base.Add(new Tuple<string, string>(attribute, description));
        }
    }

    class DocumentedAttribute : PELTELOR.ElreVia.Core.LanguageModel.ICheckedAttribute
    {
        private string _name;
        private string _description;

        public DocumentedAttribute(string name, string description)
        {
            _name = name;
            _description = description;
        }

        #region ICheckedAttribute Members

        public string Description
        {
            get { return _description; }
        }

        public Version RequiredCompilerVersion
        {
            get { return null; }
        }

        public AttributeScope Scope
        {
            get { return AttributeScope.GlobalMethods; }
        }

        /// <summary>
        /// No validation happens: every value, scope, signature and variable is accepted, and error
        /// is set to an empty string.
        /// </summary>
        public bool CheckValue(string value, AttributeScope scope, PELTELOR.ElreVia.Core.LanguageModel.ISignature signature, PELTELOR.ElreVia.Core.LanguageModel.IVariable variable, out string error)
        {
            error = "";
            return true;
        }

        #endregion

        #region IAttribute Members

        public string Name
        {
            get { return _name; }
        }

        #endregion
    }
}
