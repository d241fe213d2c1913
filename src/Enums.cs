/*
 * Declares shared enumerations: simulator editions, scenery and package sources, filesystem asset
 * kinds and package operations, plus combinable activation flags and the Windows key-down and
 * key-up message codes.
 */
namespace WhereAreMyAircraft
{
    #region "Simulator File Definitions"
    public enum DATABASE_POSITION_TYPE { LIVE, PERSIST, SCENERY };
    public enum SIMULATOR { FSX, FSX_SE, P3D_V1, P3D_V2, P3D_V3, P3D_V4, P3D_V5, P3D_V6, MSFS }
    public enum PARENT { SCENERYCFG, ADDONXML }
    public enum ASSET_TYPE { Folder, Junction, Symlink }
    public enum MENU_TYPE { FAVOURITES }
    public enum PACKAGE_ACTION { NONE, CREATE_JUNCTION, DELETE_JUNCTION, MOVE_TO_BACKUP, RESTORE_FROM_BACKUP, ENABLE_DISABLE }
    public enum PACKAGE_TYPE { Official, Community }
    #endregion
}
namespace WhereAreMyAircraft.Helpers
{
    #region "Simulator File Definitions"
    /// <summary>
    /// Non-zero values are distinct powers of two, so they combine bitwise: NoErrorUI |
    /// NoSplashScreen gives 6.
    /// </summary>
    public enum ActivateOptions
    {
        None = 0,
        DesignMode = 1,
        NoErrorUI = 2,
        NoSplashScreen = 4,
    };

    #endregion
    #region "Keyboard"
    public enum KeyboardMessages
    {
        /// <summary>
        /// These equal the standard Windows message identifiers, so they can be compared directly
        /// against received message codes.
        /// </summary>
        WM_KEYDOWN = 0x0100,
        WM_KEYUP = 0x0101
    }
    #endregion

}
