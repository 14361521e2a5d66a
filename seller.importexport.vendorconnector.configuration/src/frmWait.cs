// The mapping dialogs show the same wait notice as 019's module configuration: its frmWait serves both.
global using frmWait = POProcessorPOExport.frmWait;
