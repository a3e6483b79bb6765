using System.Windows.Forms;
using ConfigCore.DataStructure.Entiteis;
using Mono.Addins;

[assembly: AddinRoot("ConfigGuiPluginInterface", "1.0")]

namespace ConfigGuiPluginInterface
{
    /// <summary>
    /// One page of the SUT configuration editor (a UserControl marked [Extension] in a page
    /// add-in). The editor loads the entity into each page, shows the pages whose PreRequisite
    /// holds, and on save validates each page and writes it back into the entity.
    /// </summary>
    [TypeExtensionPoint]
    public interface IConfigControl
    {
        /// <summary>Fills the page from the entity; false when the entity lacks the page's blocks.</summary>
        bool LoadDataFromEntity(GenericEntity entity, Form parentForm, ConfigTabMode mode);

        /// <summary>Writes the page's values into the entity loaded last.</summary>
        bool SaveDataToEntity();

        /// <summary>Runs the page's connectivity test, if it has one.</summary>
        bool TestEnvironment();

        /// <summary>Checks the values typed in; msg tells what is wrong.</summary>
        bool ValidateFormat(ref string msg);

        string GetPageTitle();

        void AllowEditing(bool allowEditing);

        /// <summary>True when the page applies to the entity loaded last.</summary>
        bool PreRequisite();
    }
}
