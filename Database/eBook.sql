-- The project's eBook (system) database: Lorvavex.sys <DbSystem>, GLOBAL.CONFIG.SystemConnectionString.
-- The tables whose names the code fixes. The books (their tables named in dbMaestra) are created by
-- each module's install (CLS_AssemblyStructure.VerifyBook), the procedures and reports by the code.

-- The books: key, name, status ('A' active), template key and current folio.
CREATE TABLE dbconf_bloq (
    cve_bloq INT NOT NULL PRIMARY KEY,
    des_bloq NVARCHAR(100) NOT NULL,
    estatus CHAR(1) NOT NULL,
    CVE_DOC INT NULL,
    FOL_ACT INT NULL
);

-- The header and detail tables of each book.
CREATE TABLE dbMaestra (
    cve_bloq INT NOT NULL PRIMARY KEY,
    tab_enc NVARCHAR(128) NOT NULL,
    tab_det NVARCHAR(128) NULL
);

-- The general and key fields of the templates (CHKAuditaNET adds FechaFacturacion, CodigoPostal
-- and RegimenFiscalReceptor to the eClient, eSupplier and eEmployee books).
CREATE TABLE dbDOC_GRL01 (
    ID_DATO01 INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CVE_DOC INT NULL,
    PLANTILLA INT NULL,
    DATO_GEN NVARCHAR(200) NULL,
    NOMBRE NVARCHAR(200) NULL,
    NOM_COL NVARCHAR(200) NULL,
    TIPO_SEC CHAR(1) NULL,
    COORD_X INT NULL,
    COORD_Y INT NULL,
    IDX_TAB INT NULL,
    WIDTH INT NULL,
    LLAVE NVARCHAR(2) NULL,
    OCULTO NVARCHAR(2) NULL,
    SOLOLECTURA NVARCHAR(2) NULL,
    UNICO NVARCHAR(1) NULL,
    CMPBASE NVARCHAR(1) NULL,
    REL_DEF NVARCHAR(1) NULL,
    ACTUALIZACHECKA NVARCHAR(2) NULL,
    FUNCIONAUTOMATICA NVARCHAR(2) NULL,
    CMP_PADRE NVARCHAR(200) NULL,
    CMP_FILTRO NVARCHAR(MAX) NULL,
    CMP_BINDING NVARCHAR(200) NULL,
    DOCUMENTACION NVARCHAR(MAX) NULL,
    VALIDACIONESP NVARCHAR(MAX) NULL,
    FUNCIONESP NVARCHAR(MAX) NULL,
    DEFVALUE NVARCHAR(MAX) NULL,
    DISPLAYFORMAT NVARCHAR(100) NULL,
    FUNCTIONINPARAMETERS NVARCHAR(MAX) NULL,
    FUNCTIONOUTPARAMETERS NVARCHAR(MAX) NULL,
    PAGE_INDEX INT NULL,
    ENVIRONMENTVARIABLE INT NULL,
    TAB_BNG INT NULL,
    F_OBS INT NULL,
    C_DATO INT NULL,
    O_DATO INT NULL,
    LONGITUD INT NULL,
    MULTIPLE INT NULL
);

CREATE TABLE dbDOC_CVE02 (
    ID_CVE02 INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    CVE_DOC INT NULL,
    PLANTILLA INT NULL,
    CLAVE NVARCHAR(200) NULL,
    NOMBRE NVARCHAR(200) NULL,
    NOM_COL NVARCHAR(200) NULL,
    TIPO_SEC CHAR(1) NULL,
    COORD_X INT NULL,
    COORD_Y INT NULL,
    IDX_TAB INT NULL,
    WIDTH INT NULL,
    LLAVE NVARCHAR(2) NULL,
    PASSWORD NVARCHAR(2) NULL,
    OCULTO NVARCHAR(2) NULL,
    SOLOLECTURA NVARCHAR(2) NULL,
    O_CLAVE NVARCHAR(1) NULL,
    UNICO NVARCHAR(1) NULL,
    CMPBASE NVARCHAR(1) NULL,
    REL_DEF NVARCHAR(1) NULL,
    ACTUALIZACHECKA NVARCHAR(2) NULL,
    FUNCIONAUTOMATICA NVARCHAR(2) NULL,
    CMP_PADRE NVARCHAR(200) NULL,
    CMP_FILTRO NVARCHAR(MAX) NULL,
    CMP_BINDING NVARCHAR(200) NULL,
    WEBSERVICE NVARCHAR(MAX) NULL,
    DOCUMENTACION NVARCHAR(MAX) NULL,
    VALIDACIONESP NVARCHAR(MAX) NULL,
    FUNCIONESP NVARCHAR(MAX) NULL,
    DEFVALUE NVARCHAR(MAX) NULL,
    DISPLAYFORMAT NVARCHAR(100) NULL,
    FUNCTIONINPARAMETERS NVARCHAR(MAX) NULL,
    FUNCTIONOUTPARAMETERS NVARCHAR(MAX) NULL,
    PAGE_INDEX INT NULL,
    ENVIRONMENTVARIABLE INT NULL,
    C_CLAVE INT NULL,
    TAB_BNG INT NULL,
    TABPASSWORD INT NULL
);

-- The helps (CLS_TAB_EST, CLS_HELP).
CREATE TABLE dbtab_est (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Code NVARCHAR(100) NULL,
    Description NVARCHAR(255) NULL,
    Header1 NVARCHAR(100) NULL,
    Field1 NVARCHAR(100) NULL,
    Header2 NVARCHAR(100) NULL,
    Field2 NVARCHAR(100) NULL,
    TableName NVARCHAR(128) NULL,
    FilterId INT NULL
);

-- The reports and their questions (CLS_ReportDAL).
CREATE TABLE dbreport (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NOT NULL,
    Description NVARCHAR(500) NULL,
    ReportType INT NOT NULL,
    SQLStatement NVARCHAR(MAX) NULL,
    ActualizarPorChk BIT NULL
);

CREATE TABLE dbreport_question (
    ReportId INT NOT NULL,
    Orden INT NOT NULL,
    FilterName NVARCHAR(128) NOT NULL,
    FilterPrompt NVARCHAR(255) NULL,
    FieldType NVARCHAR(20) NULL,
    CompareOperator NVARCHAR(20) NULL,
    Obligatorio BIT NULL,
    DefaultValue NVARCHAR(MAX) NULL,
    HelpId INT NULL
);

-- The subsets and the processes their screens offer (CLS_SubsetDAL).
CREATE TABLE dbsubset (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NOT NULL,
    Description NVARCHAR(500) NULL,
    SQLStatement NVARCHAR(MAX) NULL,
    SourceId INT NULL,
    SourceDetail BIT NULL,
    SourceIdDetail INT NULL,
    RelationShipFieldEnc NVARCHAR(128) NULL,
    RelationShipFieldDet NVARCHAR(128) NULL
);

CREATE TABLE dbsubset_process (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    SubsetId INT NOT NULL,
    Caption NVARCHAR(200) NOT NULL,
    ProcessType NVARCHAR(50) NULL,
    Program NVARCHAR(500) NULL,
    Parameters NVARCHAR(MAX) NULL
);

-- The buttons a module adds to a program's section (CLS_ButtonDAL).
CREATE TABLE dbbuttons (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProgramName NVARCHAR(100) NOT NULL,
    ProgramSectionName NVARCHAR(100) NOT NULL,
    Prompt NVARCHAR(200) NOT NULL,
    Description NVARCHAR(500) NULL,
    ProcessType INT NOT NULL,
    ExeFullPath NVARCHAR(500) NULL,
    ExeParameters NVARCHAR(500) NULL
);

CREATE TABLE dbDashboards (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NULL,
    XMLContent NVARCHAR(MAX) NULL
);

-- The e-mail templates (CLS_EmailTemplateDAL; ChkSATProcess widens Body).
CREATE TABLE EmailTemplate_Sist (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NOT NULL,
    Subject NVARCHAR(500) NULL,
    Body NVARCHAR(MAX) NULL
);

CREATE TABLE dbIntegradorConfig (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NOT NULL,
    Description NVARCHAR(500) NULL,
    BookName NVARCHAR(100) NULL
);

CREATE TABLE dbolap_cube (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Name NVARCHAR(200) NULL,
    Description NVARCHAR(500) NULL,
    ReportSourceId INT NULL,
    AllowExportExcel BIT NULL,
    AllowPrintPreview BIT NULL
);

CREATE TABLE dbalertasconfig (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    Titulo NVARCHAR(200) NOT NULL,
    Valor NVARCHAR(MAX) NULL,
    Instrucciones NVARCHAR(MAX) NULL,
    IdProceso INT NULL,
    Activo INT NULL
);

-- Files attached to a program's documents (CLS_FileAttachDAL) and to a book's fields
-- (CLS_FileFieldAttachmentDAL).
CREATE TABLE dbfile_attach (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProgramSec NVARCHAR(100) NULL,
    IdSec INT NULL,
    AttachDate DATETIME NULL,
    FileName NVARCHAR(260) NULL,
    ContentType NVARCHAR(100) NULL,
    FileData VARBINARY(MAX) NULL
);

CREATE TABLE dbfile_field_attach (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    BookId INT NOT NULL,
    Section CHAR(1) NOT NULL,
    DocumentId INT NOT NULL,
    FieldName NVARCHAR(128) NOT NULL,
    FileName NVARCHAR(260) NULL,
    FileData VARBINARY(MAX) NULL
);

CREATE TABLE dbProjectVariables (
    Id INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    ProgramName NVARCHAR(100) NULL,
    SectionName NVARCHAR(100) NULL,
    ClaveValue NVARCHAR(100) NULL,
    VariableName NVARCHAR(100) NULL,
    NumeroValue DECIMAL(18,4) NULL
);

-- The saved filters of a template and their conditions (CLS_TemplateFilters).
CREATE TABLE dbTemplateFilters (
    FilterId INT IDENTITY(1,1) NOT NULL PRIMARY KEY,
    FilterDescription NVARCHAR(255) NULL,
    FilterSelection NVARCHAR(MAX) NULL,
    TemplateId INT NULL
);

CREATE TABLE dbTemplateFiltersDetail (
    FilterId INT NOT NULL,
    VariableName NVARCHAR(128) NULL,
    Concatena NVARCHAR(1) NULL,
    FieldName NVARCHAR(128) NULL,
    FieldDescription NVARCHAR(255) NULL,
    FieldBookType NVARCHAR(20) NULL,
    SectionType NVARCHAR(1) NULL,
    Operator NVARCHAR(20) NULL,
    DefValue NVARCHAR(MAX) NULL
);

-- The variables of a screen's session (CLS_SESS_VARS).
CREATE TABLE dbsess_vars (
    SessionId NVARCHAR(100) NOT NULL,
    Variable NVARCHAR(100) NOT NULL,
    Value NVARCHAR(MAX) NULL
);

-- The modules installed in the project (CLS_SatelliteBAL).
CREATE TABLE DBSATELLITES (
    NAME NVARCHAR(100) NOT NULL,
    VERSION NVARCHAR(50) NULL,
    SERIALKEY NVARCHAR(200) NULL
);

-- Where a book's field keeps its files (AZCopyStorage's ConfigHelper): BookId 0 is the default.
CREATE TABLE StorageFileConfigurations (
    BookId INT NOT NULL,
    FieldName NVARCHAR(128) NULL,
    ConnectionType INT NULL,
    ConnectionString NVARCHAR(MAX) NULL,
    ContainerName NVARCHAR(200) NULL,
    LogTableName NVARCHAR(128) NULL
);
