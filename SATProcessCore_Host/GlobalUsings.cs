// The service's classes name the project's general configuration as SATProcessCore's own
// (through their namespace SATProcessCore.BusinessLayer / SATProcessCore.EntityObjects); it is
// AuditaNET.Core's, which AuditaNET.exe shares.
global using CLS_GeneralConfig_BAL = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.CLS_GeneralConfig_BAL;
global using CLS_GeneralConfig_Info = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_GeneralConfig_Info;
