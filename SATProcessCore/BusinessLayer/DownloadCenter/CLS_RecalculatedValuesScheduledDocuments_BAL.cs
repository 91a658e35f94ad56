/*
 * Provides the business layer for recalculated values of scheduled documents. Its CRUD calls go
 * straight to a data-access object, and it also describes the book and template used to store
 * these values. GetBookStructure wraps the fields from GetTemplateFieldCollection in a template
 * with a fixed version and pairs it with book info that names the header and detail tables. The
 * fields are declared as comma-separated rows, which the loop in GetTemplateFieldCollection splits
 * and maps onto field objects.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.BusinessLayer;
using SATProcessCore.BusinessLayer.DownloadCenter.Interfaces;
using SATProcessCore.DataLayer.DownloadCenter;
using SATProcessCore.EntityObjects.DownloadCenter;
using System;
using System.Collections.Generic;
using System.Data;

namespace SATProcessCore.BusinessLayer.DownloadCenter
{
    public class CLS_RecalculatedValuesScheduledDocuments_BAL : IRecalculatedValuesScheduledDocuments
    {
        /// <summary>
        /// Used as the book name, description, header table name and template name in
        /// GetBookStructure.
        /// </summary>
        public const string BookName = "RecalculatedValuesScheduledDocuments";
        CLS_RecalculatedValuesScheduledDocuments_DAL RecalculatedValuesScheduledDocumentsDAL;
        /// <summary>
        /// Reads and writes the connection string on the data-access object, so changing it
        /// redirects every later data call.
        /// </summary>
        public string ConnectionString { get { return RecalculatedValuesScheduledDocumentsDAL.ConnectionString; } set { RecalculatedValuesScheduledDocumentsDAL.ConnectionString = value; } }
        private string TemplateVersion = "1.0.0.1";

        /// <summary>
        /// The argument, empty by default, is passed unchanged to the data-access object.
        /// </summary>
        public CLS_RecalculatedValuesScheduledDocuments_BAL(string ConnectionString = "")
        {
            RecalculatedValuesScheduledDocumentsDAL = new CLS_RecalculatedValuesScheduledDocuments_DAL(ConnectionString);
        }
        #region
        public List<CLS_RecalculatedValuesScheduledDocuments_Info> GetEntityObjects()
        {
            return RecalculatedValuesScheduledDocumentsDAL.GetEntityObjects();
        }

        public List<CLS_RecalculatedValuesScheduledDocuments_Info> GetDocumentsTypes()
        {
            return RecalculatedValuesScheduledDocumentsDAL.GetDocumentsTypes();
        }

        public CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObject(int Id)
        {
            return RecalculatedValuesScheduledDocumentsDAL.GetEntityObject(Id);
        }

        public CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObjectBySchedulingKey(string SchedulingKey)
        {
            return RecalculatedValuesScheduledDocumentsDAL.GetEntityObjectBySchedulingKey(SchedulingKey);
        }

        public CLS_RecalculatedValuesScheduledDocuments_Info GetEntityObject(DataRow row)
        {
            return RecalculatedValuesScheduledDocumentsDAL.GetEntityObject(row);
        }

        /// <summary>
        /// Id 0 means a new record and goes to Insert; any other Id goes to Update. The integer
        /// from the data-access object is returned as it is.
        /// </summary>
        public int Save(CLS_RecalculatedValuesScheduledDocuments_Info RecalculatedValuesScheduledDocumentsInfo)
        {
            if (RecalculatedValuesScheduledDocumentsInfo == null)
            {
                throw new Exception("El objeto RecalculatedValuesScheduledDocumentsInfo es nulo");
            }

            if (RecalculatedValuesScheduledDocumentsInfo.Id == 0)
            {
                return RecalculatedValuesScheduledDocumentsDAL.Insert(RecalculatedValuesScheduledDocumentsInfo);
            }
            else
            {
                return RecalculatedValuesScheduledDocumentsDAL.Update(RecalculatedValuesScheduledDocumentsInfo);
            }
        }

        public int Delete(int Id)
        {
            return RecalculatedValuesScheduledDocumentsDAL.Delete(Id);
        }
        #endregion
        /// <summary>
        /// Builds the book description for this module: header and detail table names, and a
        /// template carrying the fields and TemplateVersion. Any failure is rethrown with a
        /// "GetBookStructure: " prefix, keeping the original exception as the inner exception.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo book = new CLS_BookInfo
                {
                    Description = BookName,
                    IsForModule = true,
                    Name = BookName,
                    HeaderTableName = BookName,
                    DetailTableName = "RecalculatedValuesScheduledDocumentsDET",
                };

                CLS_Template Temlate = new CLS_Template(BookName)
                {
                    Description = BookName,
                    Fields = this.GetTemplateFieldCollection(),
                    Version = TemplateVersion
                };

                return new CLS_BookStructure(AssemblyName, book, BookName, Temlate);
            }
            catch (Exception ex)
            {
                throw new Exception("GetBookStructure:  " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Each row in columns holds 16 comma-separated values in the order given by the header
        /// comment below. A comma inside a description would shift every later column and break the
        /// parsing.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection TempField = new CLS_Template_Field_Collection();

            int TabIndex, Spaces;
            //Coord_X,Coord_Y,FieldName,Description,FieldType,Letter,Width,Length,isMandatory,BaseField,Hide,MultiLine,Read_Only,IsEmail,DefaultValue,SectionType
            List<string> columns = new List<string>();

            // Placeholders {0} to {4} fill X, Y, field name, width and length; this row gives X 0,
            // Y 20, type Fecha, width 110 and length 50.
            columns.Add(string.Format("{0},{1},{2},Hora de ejecución por defecto,Fecha,,{3},{4},No,0,No,No,No,No,,E", 0, 20, "DefaultExecutionTime", 110, 50));
            columns.Add(string.Format("{0},{1},{2},DefaultData,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 60, "DefaultData", 112, 4000));
            columns.Add(string.Format("{0},{1},{2},DefaultPeriodicity,Numero,,{3},{4},No,0,No,No,No,No,,E", 0, 100, "DefaultPeriodicity", 112, 50));
            columns.Add(string.Format("{0},{1},{2},DefaultMonthRule,Numero,,{3},{4},No,0,No,No,No,No,,E", 0, 120, "DefaultMonthRule", 112, 50));
            columns.Add(string.Format("{0},{1},{2},DefaultDaysOfWeek,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 160, "DefaultDaysOfWeek", 112, 100));
            columns.Add(string.Format("{0},{1},{2},DefaultDaysOfMonth,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 200, "DefaultDaysOfMonth", 112, 100));
            columns.Add(string.Format("{0},{1},{2},DefaultInterval,Numero,,{3},{4},No,0,No,No,No,No,,E", 0, 240, "DefaultInterval", 112, 50));
            columns.Add(string.Format("{0},{1},{2},DefaultRule,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 280, "DefaultRule", 112, 100));
            columns.Add(string.Format("{0},{1},{2},DefaultUnitOfTime,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 320, "DefaultUnitOfTime", 112, 100));

            columns.Add(string.Format("{0},{1},{2},SchedulinKey,Texto,,{3},{4},No,0,No,No,No,No,,E", 0, 360, "SchedulingKey", 110, 100));
            columns.Add(string.Format("{0},{1},{2},DefaultUnitOfTime,Texto,,{3},{4},Si,0,No,No,No,No,,E", 0, 400, "DefaultVoucherType", 112, 100));

            // TabIndex grows by Spaces before each field, so the 11 fields get 4, 8 and so on up
            // to 44, in list order.
            TabIndex = 0;
            Spaces = 4;
            foreach (string fieldData in columns)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                // Split keeps empty entries, so a blank column still takes its own index and the
                // later indexes stay aligned.
                string[] infoParameter = fieldData.Split(new char[] { ',' });
                TabIndex += Spaces;

                field.Coord_X = Convert.ToInt32(infoParameter[0]);
                field.Coord_Y = Convert.ToInt32(infoParameter[1]);
                field.TabIndex = TabIndex;
                //Como viene el string
                field.FieldName = infoParameter[2];
                field.Description = infoParameter[3];
                // Types outside these cases leave FieldType unset. Letter is copied only for
                // Numero, and it is empty in every row here because the sixth column is blank.
                switch (infoParameter[4])
                {
                    case "Texto":
                        field.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        field.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        field.FieldType = "NUMERO";
                        field.Letter = infoParameter[5] ?? "";
                        break;
                    case "Fecha":
                        field.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        field.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        field.FieldType = "SINO";
                        break;
                }
                field.Width = Convert.ToInt32(infoParameter[6]);
                // A "0" length or base field counts as not given and leaves the property at its
                // default; any other text must parse as an integer, or Convert.ToInt32 throws.
                if (infoParameter[7] != "0")
                {
                    field.Length = Convert.ToInt32(infoParameter[7]);
                }
                // Only the exact text "Si" sets a flag; "No" or anything else gives false.
                field.isMandatory = infoParameter[8] == "Si" ? true : false;
                if (infoParameter[9] != "0")
                {
                    field.BaseField = Convert.ToInt32(infoParameter[9]);
                }
                field.Hide = infoParameter[10] == "Si" ? true : false;
                field.MultiLine = infoParameter[11] == "Si" ? true : false;
                field.Read_Only = infoParameter[12] == "Si" ? true : false;
                field.IsEmail = infoParameter[13] == "Si" ? true : false;
                // The fifteenth column is blank in every row, so each field gets an empty default
                // value.
                field.DefaultValue = infoParameter[14];

                // A section code other than E or D leaves SectionType unset; every row here uses
                // E.
                if (infoParameter[15] == "E")
                {
                    field.SectionType = 'E';
                }
                if (infoParameter[15] == "D")
                {
                    field.SectionType = 'D';
                }

                field.ActualizaChecka = true;
                TempField.Add(field);
            }
            return TempField;
        }
    }
}
