namespace CleanMyPC.ViewModel
{
    /// <summary>
    /// Strings of the hibernation screen and its CommonContent: the names of the properties they
    /// raise change notices for, and the texts (or language keys) shown on the screen, which
    /// App.GetLocalizedName translates on reading.
    /// </summary>
    internal static class Strings
    {
        public const string CommonContent_ButtonNavigateText_ = "ButtonNavigateText";
        public const string CommonContent_ExpandedHelpViewBtn_ExpandedHelpViewBtn_ = "ExpandedHelpViewBtn";
        public const string CommonContent_FirstCleanSize_FirstCleanSize_s_ = "FirstCleanSize";
        public const string CommonContent_HelpView_HelpView_ = "HelpView";
        public const string CommonContent_IconFile_Num_ = "IconFile";
        public const string CommonContent_InfoTextItem_InfoTextItem = "InfoTextItem";
        public const string CommonContent_InfoTextItem_InfoTextItem_ = "InfoTextItem";
        public const string CommonContent_IsSelected_HelpView_ = "IsExpandedHelpView";
        public const string CommonContent_IsSelected_IsSelected_ = "IsSelected";
        public const string CommonContent_IsShowInfoLabel_IsShowInfoLabel_ = "IsShowInfoLabel";
        public const string CommonContent_ItemDescription_Hkotakkjhjh = "ItemDescription";
        public const string CommonContent_MainFunctionalButton_MainFunctionalButton_ = "MainFunctionalButton";
        public const string CommonContent_ModuleViewNavigate_old_ModuleView = "ModuleViewNavigate";
        public const string CommonContent_NavigateCommand_NavigateCommand_ = "NavigateCommand";
        public const string CommonContent_NavigateToCleanerCommand_NameItem = "NameItem";
        public const string CommonContent_OpacityBorder_OpacityBorder_ = "OpacityBorder";
        public const string CommonContent_ProgressState_ProgressState_ = "ProgressState";
        public const string CommonContent_RunCompletedViewAnimation_RunCompletedViewAnim = "RunCompletedViewAnimation";
        public const string CommonContent_RunHideSuggestAnimation_RunHideSuggestAnimat = "RunHideSuggestAnimation";
        public const string CommonContent_RunMainViewAnimation_RunMainViewAnimat = "RunMainViewAnimation";
        public const string CommonContent_RunShowSuggestAnimation_RunShowSuggestAnimat = "RunShowSuggestAnimation";
        public const string CommonContent_RunStartMainViewAnimation_RunStartMainViewAnim = "RunStartMainViewAnimation";
        public const string CommonContent_RunTutorialViewAnimation_RunTutorialViewAnimat = "RunTutorialViewAnimation";
        public const string CommonContent_RunTutorialViewFromMainViewAnimation_RunTutor = "RunTutorialViewFromMainViewAnimation";
        public const string CommonContent_VisibilityBorder_VisibilityBorder_ = "VisibilityBorder";
        public const string CommonContent_ZIndex_ZIndex_ = "ZIndex";
        public const string HibernationViewModel_HiberfileSize_Hiberfile_size = "HiberfileSize";
        public const string HibernationViewModel_IsHibFileChecked_IsHibFileChecked = "IsHiberfileChecked";
        public const string HibernationViewModel_IsHibFileEnabled_IsHibFileEnabled = "IsHiberfileEnabled";
        public const string HibernationViewModel_NameItem_Hibernation_enabled = "Hibernation";
        public const string HibernationViewModel_SetTurnOff_Enable_hibernate_ = "Enable hibernation";
        public const string HibernationViewModel_SetTurnOn_Disable_hibernat = "Disable hibernation";
        public const string ProblematicApps_SetCompletedView_Go_to_the_scan_scr = "Go to the scan screen";
    }
}
