using System;
using System.Collections.Generic;
using System.Linq;

/** @defgroup ITEM_Metadata ITE Topology configuration metadata
 *  @ingroup ITE_API 
 *  List of XMLPath configuration registers also named configuration Items
 *  @{
 */

namespace Intel.DAL.Services.TargetTopology
{
    [Serializable] // needs this so that this attribute can be passed on from (client) app to service (when using WCF over named pipes)
    public class ConfigItemUI : System.Attribute
    {
        /// <summary>
        /// The setter is internal, so code outside this assembly can only choose the mode through a
        /// constructor argument when applying the attribute.
        /// </summary>
        public EValuePresentation DisplayAs { get; internal set; }
        /// <summary>
        /// Without an argument, items keep the editable DEFAULT display mode.
        /// </summary>
        public ConfigItemUI()
        {
            this.DisplayAs = EValuePresentation.DEFAULT;
        }
        public ConfigItemUI(EValuePresentation eValuePresentation)
        {
            this.DisplayAs = eValuePresentation;
        }
    }

    /** @defgroup ITEM_EValuePresentation
 *  @ingroup ITEM_Metadata 
 *  EValuePresentation enum indicates how the value of the configuration Item should be displayed in a GUI.
 *  Each list element can be assigned:
 *   - EValuePresentation.DEFAULT  --> value can be changed using the GUI
 *   - EValuePresentation.HEX --> value is display as hexadecimal, does not have GUI control to force the user to change the default hexadecimal value.
 *   - EValuePresentation.BINARY --> value is to be displayed in it's binary format. For example G3_Mux_For_FBRC_B5 = 01 01 10 01

    @{
 */
    public enum EValuePresentation
    {
        /// <summary>
        /// Members have no explicit values, so each is numbered by position with DEFAULT as 0.
        /// Inserting or reordering members changes the numbers of existing ones.
        /// </summary>
        DEFAULT, HEX, BINARY, DECIMAL, BITDATA, FLOAT3, FLOAT6, FLOAT
    }
}
/** @}*/
/** @}*/
