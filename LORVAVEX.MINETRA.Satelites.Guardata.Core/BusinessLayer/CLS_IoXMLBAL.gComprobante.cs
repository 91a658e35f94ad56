using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.IO;
using System.Xml;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{

	public partial class CLS_IoXMLBAL
	{
		/// <summary>
		/// Builds the invoice record from the typed Comprobante for the header, the related-CFDI
		/// list and the totals, and from a DataSet read from the file for the stamp and the line
		/// items. A null gComprobanteInfo gets a new record; otherwise the passed record is filled
		/// in place and returned.
		/// </summary>
		public CLS_gComprobanteInfo CreategComprobanteObject3_3(CLS_gComprobanteInfo gComprobanteInfo, LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3.Comprobante Comprobante, string FullFileName)
		{
			CLS_gComprobanteInfo gComprobanteObject;
			try
			{
				CLS_ComprobanteInfo newComprobante = new CLS_ComprobanteInfo();
				// Turns the two-byte sequences left by reading UTF-8 text as single-byte back into
				// ü and Ü before the XML is parsed.
				newComprobante.CFDXML = ReadTextFile(FullFileName, null).Replace("Ã¼", "ü").Replace("Ãœ", "Ü");
				CLS_ComprobanteInfo CFDv33 = newComprobante; //Comprobante
				// The addenda and complement nodes are stripped before the DataSet read so their
				// elements do not become extra tables. The stamp is still read later from the
				// TimbreFiscalDigital table, so that node has to survive this step.
				RemoveAddendaNode(CFDv33);
				CLS_IoXMLBAL CLS_IoXMLBAL = new CLS_IoXMLBAL();
				CLS_IoXMLBAL.RemoveComplementosNode(ref CFDv33);
				StringReader StringReader = new StringReader(CFDv33.CFDXML);
				if ((gComprobanteInfo == null))
				{
					gComprobanteInfo = new CLS_gComprobanteInfo();
				}

				DataSet XMLCFD = new DataSet();
				try
				{
					XMLCFD = new DataSet();
					// DataSet.ReadXml turns each repeated element into a table and links parent
					// and child rows through generated columns named like Concepto_Id and
					// Impuestos_Id. The line-item code below depends on those names.
					XMLCFD.ReadXml(StringReader);
				}
				catch (Exception ex)
				{
					// The retry resets cont and reads again on a fresh reader and DataSet, with
					// Tables_CollectionChanging hooked before any table is created. A failure here
					// is not caught locally and leaves the method through the outer handler.
					ProjectData.SetProjectError(ex);
					cont = 0;
					StringReader = new StringReader(CFDv33.CFDXML);
					XMLCFD = new DataSet();
					XMLCFD.Tables.CollectionChanging += new CollectionChangeEventHandler(Tables_CollectionChanging);
					XMLCFD.ReadXml(StringReader);
					ProjectData.ClearProjectError();
				}

				Comprobante.Serie = Conversions.ToString(Interaction.IIf((CFDv33 != null), Comprobante.Serie, string.Empty));

				if ((gComprobanteInfo == null))
				{
					gComprobanteInfo = new CLS_gComprobanteInfo();
				}

				CLS_gComprobanteInfo _gComprobanteInfo = gComprobanteInfo;
				_gComprobanteInfo.CondicionesDePago = Comprobante.CondicionesDePago;
				_gComprobanteInfo.Descuento = Convert.ToDouble(Comprobante.Descuento);
				_gComprobanteInfo.EmisorRazonSocial = Comprobante.Emisor.Nombre;
				_gComprobanteInfo.EmisorRFC = Comprobante.Emisor.Rfc;
				_gComprobanteInfo.InvoiceDate = Comprobante.Fecha;
				// Every stamp field assumes a TimbreFiscalDigital table with at least one row. If
				// the stamp is missing, this throws and the whole method fails.
				_gComprobanteInfo.FechaTimbrado = Conversions.ToDate(XMLCFD.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString());

				_gComprobanteInfo.Folio = Comprobante.Folio;
				_gComprobanteInfo.FormaDePago = Comprobante.FormaPago;
				_gComprobanteInfo.IdgMaestra = 0;
				// Only the first transferred tax at document level is kept as Iva. With no
				// transfers, Iva keeps whatever value the passed record already had.
				if (Comprobante.Impuestos.Traslados.Count > 0)
				{
					_gComprobanteInfo.Iva = Convert.ToDouble(Comprobante.Impuestos.Traslados[0].Importe);
				}

				_gComprobanteInfo.NoCertificadoSAT = XMLCFD.Tables["TimbreFiscalDigital"].Rows[0]["noCertificadoSAT"].ToString();
				_gComprobanteInfo.Confirmacion = Comprobante.Confirmacion;
				_gComprobanteInfo.CfdiRelacionadoTipoRelacion = Comprobante.CfdiRelacionados.TipoRelacion;

				int count = Comprobante.CfdiRelacionados.CfdiRelacionado.Count;
				if (count > 0)
				{
					string conceptos = "";
					// checked makes an overflow throw instead of wrapping. Since count is greater
					// than zero here, endIdx is at least 0.
					int endIdx = checked(count - 1);
					for (int id = 0; id <= endIdx; id++)
					{
						// Joins the related UUIDs with commas and no trailing comma, after
						// removing line feeds from each one. For example, two UUIDs A and B give
						// "A,B".
						conceptos = Conversions.ToString(Operators.AddObject(conceptos, Operators.AddObject(Comprobante.CfdiRelacionados.CfdiRelacionado[id].UUID.Replace("\n", string.Empty), ((id < (count - 1))) ? "," : "")));
					}

					_gComprobanteInfo.CfdiRelacionadoUUID = conceptos;
				}

				_gComprobanteInfo.ReceptorRazonSocial = Comprobante.Receptor.Nombre;
				_gComprobanteInfo.ReceptorRFC = Comprobante.Receptor.Rfc;
				_gComprobanteInfo.ReceptorResidenciafiscal = Comprobante.Receptor.ResidenciaFiscal;
				_gComprobanteInfo.ReceptorNumregidtrib = Comprobante.Receptor.NumRegIdTrib;
				_gComprobanteInfo.ReceptorUsoCFDI = Comprobante.Receptor.UsoCFDI;

				_gComprobanteInfo.SelloCFD = XMLCFD.Tables["TimbreFiscalDigital"].Rows[0]["SelloCFD"].ToString();
				_gComprobanteInfo.SelloSAT = XMLCFD.Tables["TimbreFiscalDigital"].Rows[0]["SelloSAT"].ToString();
				
				_gComprobanteInfo.Serie = Comprobante.Serie;
				_gComprobanteInfo.Subtotal = Convert.ToDouble(Comprobante.SubTotal);
				_gComprobanteInfo.Total = Convert.ToDouble(Comprobante.Total);
				_gComprobanteInfo.UUID = XMLCFD.Tables["TimbreFiscalDigital"].Rows[0]["UUID"].ToString();

				//Conceptos
				if (XMLCFD.Tables.Contains("Concepto"))
				{
					List<CLS_gComprobanteDetalleInfo> ListaDetalle = new List<CLS_gComprobanteDetalleInfo>();

					// Each Concepto row becomes one detail line, in the order of the file. Each
					// column is copied only when the table has it, because ReadXml creates columns
					// only for attributes that appear in the file.
					foreach (DataRow ConceptoRow in XMLCFD.Tables["Concepto"].Rows)
					{

						CLS_gComprobanteDetalleInfo prodInfo = new CLS_gComprobanteDetalleInfo();

						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("noIdentificacion").ToString()))
						{
							prodInfo.NoIdentificacion = ConceptoRow["noIdentificacion"].ToString();
						}

						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("cantidad").ToString()))
						{
							prodInfo.Cantidad = Conversions.ToDouble(ConceptoRow["cantidad"].ToString());
						}

						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("descripcion").ToString()))
						{
							prodInfo.Descripcion = ConceptoRow["descripcion"].ToString();
						}

						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("importe").ToString()))
						{
							prodInfo.Importe = Conversions.ToDouble(ConceptoRow["importe"].ToString());
						}

						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("unidad").ToString()))
						{
							prodInfo.Unidad = ConceptoRow["unidad"].ToString();
						}

						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("valorUnitario").ToString()))
						{
							prodInfo.valorUnitario = Conversions.ToDouble(ConceptoRow["valorUnitario"].ToString());
						}
						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("ClaveProdServ").ToString()))
						{
							prodInfo.ClaveProdServ = ConceptoRow["ClaveProdServ"].ToString();
						}
						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("ClaveUnidad").ToString()))
						{
							prodInfo.ClaveUnidad = ConceptoRow["ClaveUnidad"].ToString();
						}
						if (Conversions.ToBoolean(XMLCFD.Tables["Concepto"].Columns.Contains("Descuento").ToString()))
						{
							// An empty Descuento becomes 0 instead of failing the decimal
							// conversion.
							prodInfo.DescuentoC = Conversions.ToDecimal(Interaction.IIf(ConceptoRow["Descuento"].ToString() == "", 0, ConceptoRow["Descuento"].ToString()));
						}

						// Taxes are tied to a line only through the generated relation ids:
						// Concepto_Id to Impuestos rows, Impuestos_Id to Traslados/Retenciones,
						// then Traslados_Id/Retenciones_Id to each Traslado/Retencion. Without a
						// Concepto_Id column, no line gets a tax list.
						if (XMLCFD != null && XMLCFD.Tables.Contains("Impuestos") && XMLCFD.Tables["Impuestos"].Rows.Count > 0)
						{
							//Obtiene la lista de impuestos 
							DataTable DTImpuestos = XMLCFD.Tables["Impuestos"];

							//Si el concepto contiene la columna Concepto_ID (Para que relacione los impuestos contenidos dentro del concepto y no todos los que vengan en el XML), hace el filter
							if (DTImpuestos.Columns.Contains("Concepto_Id"))
							{
								//Obtiene los impuestos del concepto línea
								DataRow[] impuestosConceptoRow = DTImpuestos.Select(string.Format("Concepto_Id={0}", ConceptoRow["Concepto_Id"].ToString()));

								// prodInfo.Impuesto is set only when the line has at least one
								// Impuestos row. Otherwise it keeps its default.
								if (impuestosConceptoRow != null && impuestosConceptoRow.Length > 0)
								{
									List<CLS_ImpuestoProducto_Info> impuestos = new List<CLS_ImpuestoProducto_Info>();

									//Recorre los impuestos obtenidos por el concepto
									foreach (DataRow rowConceptoImpuesto in impuestosConceptoRow)
									{
										//Busca los traslados de la línea de impuesto
										if (XMLCFD != null && XMLCFD.Tables.Contains("Traslados") && XMLCFD.Tables["Traslados"].Rows.Count > 0)
										{
											DataRow[] trasladosConceptoRow = XMLCFD.Tables["Traslados"].Select(string.Format("Impuestos_Id={0}", rowConceptoImpuesto["Impuestos_Id"].ToString()));

											//Existen traslados...
											if (trasladosConceptoRow != null && trasladosConceptoRow.Length > 0)
											{
												//Recorre las lineas de traslados obtenidas anteriormente
												foreach (DataRow rowTraslados in trasladosConceptoRow)
												{
													// This reads the Traslado table without checking
													// that it exists. That only holds when a Traslados
													// row was matched above, because ReadXml creates
													// Traslado along with Traslados.
													DataRow[] trasladosTraslado = XMLCFD.Tables["Traslado"].Select(string.Format("Traslados_Id={0}", rowTraslados["Traslados_Id"].ToString()));

													if (trasladosTraslado != null && trasladosTraslado.Length > 0)
													{
														foreach (DataRow rowTraslado in trasladosTraslado)
														{

															// The flat Tras_* fields are overwritten on every
															// Traslado, so a line with several transfers keeps
															// only the last one there. The full set goes into
															// the impuestos list below.
															if (!Information.IsDBNull(rowTraslado["Base"]))
															{
																prodInfo.Tras_Base = Conversions.ToDecimal(((rowTraslado["Base"].ToString() == "")) ? (object)0 : rowTraslado["Base"].ToString());
															}

															if (!Information.IsDBNull(rowTraslado["Impuesto"]))
															{
																prodInfo.Tras_Impuesto = rowTraslado["Impuesto"].ToString();
															}

															if (!Information.IsDBNull(rowTraslado["TipoFactor"]))
															{
																prodInfo.Tras_TipoFactor = rowTraslado["TipoFactor"].ToString();
															}

															if (XMLCFD.Tables["Traslado"].Columns.Contains("TasaoCuota") && !Information.IsDBNull(rowTraslado["TasaOCuota"]))
															{
																prodInfo.Tras_TasaoCuota = Conversions.ToDecimal(((rowTraslado["TasaOCuota"].ToString() == "")) ? (object)0 : rowTraslado["TasaOCuota"].ToString());
															}

															if (XMLCFD.Tables["Traslado"].Columns.Contains("Importe") && !Information.IsDBNull(rowTraslado["Importe"]))
															{
																prodInfo.Tras_Importe = Conversions.ToDecimal(((rowTraslado["Importe"].ToString() == "")) ? (object)0 : rowTraslado["Importe"].ToString());

																if (!Information.IsDBNull(rowTraslado["Impuesto"]))
																{
																	object tipoImpuesto = rowTraslado["Impuesto"];
																	// Matches both the catalog code and the tax name,
																	// 002/IVA and 003/IEPS. A transfer of any other tax
																	// fills neither Tras_Iva nor Tras_IEPS.
																	if (Conversions.ToBoolean(Operators.OrObject(Operators.CompareObjectEqual(tipoImpuesto, "002", false), Operators.CompareObjectEqual(tipoImpuesto, "IVA", false))))
																	{
																		// Unlike Tras_Importe, this converts the raw cell
																		// without mapping an empty string to 0.
																		prodInfo.Tras_Iva = Conversions.ToDecimal(Interaction.IIf(!Information.IsDBNull(rowTraslado["Importe"]), rowTraslado["Importe"], 0));
																	}
																	else if (Conversions.ToBoolean(Operators.OrObject(Operators.CompareObjectEqual(tipoImpuesto, "003", false), Operators.CompareObjectEqual(tipoImpuesto, "IEPS", false))))
																	{
																		prodInfo.Tras_IEPS = Conversions.ToDecimal(Interaction.IIf(!Information.IsDBNull(rowTraslado["Importe"]), rowTraslado["Importe"], 0));
																	}
																}
															}

															//Crea el impuesto del concepto
															CLS_ImpuestoProducto_Info impuesto = new CLS_ImpuestoProducto_Info();
															if (!Information.IsDBNull(rowTraslado["Base"]))
															{
																// Convert.ToDecimal has no empty-string fallback
																// here, so an empty Base throws, while the flat
																// field above would store 0.
																impuesto.Base = Convert.ToDecimal(rowTraslado["Base"].ToString());
															}
															if (XMLCFD.Tables["Traslado"].Columns.Contains("Importe") && !Information.IsDBNull(rowTraslado["Importe"]))
															{
																impuesto.Importe = Convert.ToDecimal(rowTraslado["Importe"].ToString());
															}
															if (!Information.IsDBNull(rowTraslado["Impuesto"]))
															{
																impuesto.Impuesto = rowTraslado["Impuesto"].ToString();
															}
															if (XMLCFD.Tables["Traslado"].Columns.Contains("TasaOCuota") && !Information.IsDBNull(rowTraslado["TasaOCuota"]))
															{
																impuesto.TasaOCuota = Convert.ToDecimal(rowTraslado["TasaOCuota"].ToString());
															}
															// Tipo tells transfers from withholdings in the
															// shared impuestos list. Transfers are added before
															// withholdings for each Impuestos row.
															impuesto.Tipo = "Traslado";
															if (!Information.IsDBNull(rowTraslado["TipoFactor"]))
															{
																impuesto.TipoFactor = rowTraslado["TipoFactor"].ToString();
															}
															impuestos.Add(impuesto);
														}
													}
												}
											}
										}

										//Busca las retenciones de la línea de impuesto
										if (XMLCFD != null && XMLCFD.Tables.Contains("Retenciones") && XMLCFD.Tables["Retenciones"].Rows.Count > 0)
										{
											//Obtiene la lista de retenciones con el Id de la línea del concepto
											DataRow[] retencionesConceptoRow = XMLCFD.Tables["Retenciones"].Select(string.Format("Impuestos_Id={0}", rowConceptoImpuesto["Impuestos_Id"].ToString()));

											//Si existen retenciones
											if (retencionesConceptoRow != null && retencionesConceptoRow.Length > 0)
											{
												//Recorre la lista de retenciones que se obtuvo anteriormente
												foreach (DataRow rowRetenciones in retencionesConceptoRow)
												{
													//Obtiene la lista de retenciones
													DataRow[] retencionesRetencion = XMLCFD.Tables["Retencion"].Select(string.Format("Retenciones_Id={0}", rowRetenciones["Retenciones_Id"].ToString()));

													//Si existen retenciones...
													if (retencionesRetencion != null && retencionesRetencion.Length > 0)
													{
														//Recorre las retenciones
														foreach (DataRow rowRetencion in retencionesRetencion)
														{
															//Asigna un valor a cada uno de los valores
															if (!Information.IsDBNull(rowRetencion["Base"]))
															{
																// As with transfers, the Ret_* fields hold only the
																// last withholding of the line.
																prodInfo.Ret_Base = Conversions.ToDecimal(((rowRetencion["Base"].ToString() == "")) ? (object)0 : rowRetencion["Base"].ToString());
															}

															if (!Information.IsDBNull(rowRetencion["Impuesto"]))
															{
																prodInfo.Ret_Impuesto = rowRetencion["Impuesto"].ToString();
															}

															if (!Information.IsDBNull(rowRetencion["TipoFactor"]))
															{
																prodInfo.Ret_TipoFactor = rowRetencion["TipoFactor"].ToString();
															}

															if (XMLCFD.Tables["Retencion"].Columns.Contains("TasaoCuota") && !Information.IsDBNull(rowRetencion["TasaoCuota"]))
															{
																prodInfo.Ret_TasaoCuota = Conversions.ToDecimal(((rowRetencion["TasaoCuota"].ToString() == "")) ? (object)0 : rowRetencion["TasaoCuota"].ToString());
															}

															if (XMLCFD.Tables["Retencion"].Columns.Contains("Importe") && !Information.IsDBNull(rowRetencion["Importe"]))
															{
																prodInfo.Ret_Importe = Conversions.ToDecimal(((rowRetencion["Importe"].ToString() == "")) ? (object)0 : rowRetencion["Importe"].ToString());
															}

															//Crea el objeto de impuesto para enviarlo a la lista
															CLS_ImpuestoProducto_Info impuesto = new CLS_ImpuestoProducto_Info();
															if (!Information.IsDBNull(rowRetencion["Base"]))
															{
																impuesto.Base = Convert.ToDecimal(rowRetencion["Base"].ToString());
															}
															if (XMLCFD.Tables["Retencion"].Columns.Contains("Importe") && !Information.IsDBNull(rowRetencion["Importe"]))
															{
																impuesto.Importe = Convert.ToDecimal(rowRetencion["Importe"].ToString());
															}
															if (!Information.IsDBNull(rowRetencion["Impuesto"]))
															{
																impuesto.Impuesto = rowRetencion["Impuesto"].ToString();
															}
															if (XMLCFD.Tables["Retencion"].Columns.Contains("TasaOCuota") && !Information.IsDBNull(rowRetencion["TasaOCuota"]))
															{
																impuesto.TasaOCuota = Convert.ToDecimal(rowRetencion["TasaOCuota"].ToString());
															}
															// Withholdings use the same
															// CLS_ImpuestoProducto_Info shape as transfers,
															// marked only by Tipo.
															impuesto.Tipo = "Retencion";
															if (!Information.IsDBNull(rowRetencion["TipoFactor"]))
															{
																impuesto.TipoFactor = rowRetencion["TipoFactor"].ToString();
															}
															impuestos.Add(impuesto);
														}
													}
												}
											}
										}
									}

									//Asigna la lista al producto
									prodInfo.Impuesto = impuestos;
								}
							}
						}

						ListaDetalle.Add(prodInfo);
					}

					_gComprobanteInfo.Detalle = ListaDetalle;
				}

				// The returned object is the same instance that was passed in or created above.
				gComprobanteObject = gComprobanteInfo;
			}

			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				// Rethrowing the caught variable resets the exception's stack trace to this line.
				throw ex;
			}

			return gComprobanteObject;
		}

		/// <summary>
		/// Writes the XML to a temporary file in the working directory, named from VBMath.Rnd, then
		/// builds the record from that file for the master row Id, and deletes the file
		/// afterwards.
		/// </summary>
		public static CLS_gComprobanteInfo CreategComprobanteObject(int Id, string xml)
		{
			XmlDocument XMLDoc = new XmlDocument();
			XMLDoc.LoadXml(xml);

			string FullPath = Path.Combine(Directory.GetCurrentDirectory(), string.Format("{0}.xml", Microsoft.VisualBasic.VBMath.Rnd()));
			XMLDoc.Save(FullPath);

			CLS_gComprobanteInfo _gComprobanteInfo = CreategComprobanteObject(FullPath, Id, XMLDoc.DocumentElement.GetAttribute("Version"));

			// If the call above throws, this line is never reached and the temporary file stays on
			// disk.
			if (File.Exists(FullPath))
			{
				File.Delete(FullPath);
			}

			return _gComprobanteInfo;
		}

		/// <summary>
		/// Builds a record from stored master data instead of an XML file. Discount and Iva are
		/// always 0, and one placeholder line carries the whole subtotal.
		/// </summary>
		public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo gComprobanteInfo, CLS_gMaestraInfo gMaestraInfo, int Id)
		{
			CLS_gComprobanteInfo gComprobanteObject;
			try
			{
				if ((gComprobanteInfo == null))
				{
					gComprobanteInfo = new CLS_gComprobanteInfo();
				}

				gComprobanteInfo.Descuento = 0;
				gComprobanteInfo.EmisorRazonSocial = gMaestraInfo.RazonSocialEmisor;
				gComprobanteInfo.EmisorRFC = gMaestraInfo.RFCEmisor;
				gComprobanteInfo.InvoiceDate = gMaestraInfo.FechaFacturacion;
				gComprobanteInfo.FechaTimbrado = gMaestraInfo.FechaTimbrado;

				gComprobanteInfo.IdgMaestra = Id;
				gComprobanteInfo.Iva = 0;

				gComprobanteInfo.ReceptorRazonSocial = gMaestraInfo.RazonSocialReceptor;
				gComprobanteInfo.ReceptorRFC = gMaestraInfo.RFCReceptor;
				gComprobanteInfo.Subtotal = gMaestraInfo.Subtotal;
				gComprobanteInfo.Total = gMaestraInfo.Total;
				gComprobanteInfo.UUID = gMaestraInfo.uuid;

				CLS_gComprobanteDetalleInfo producto = new CLS_gComprobanteDetalleInfo();

				producto.NoIdentificacion = "XXXX";
				// With quantity 1, the unit value and the amount both equal the subtotal. For
				// example, a Subtotal of 250.00 gives Cantidad 1, valorUnitario 250.00 and Importe
				// 250.00.
				producto.Cantidad = 1;
				producto.Descripcion = "Producto Creado automaticamente.";
				producto.Importe = gMaestraInfo.Subtotal;
				producto.Unidad = "N/A";
				producto.valorUnitario = gMaestraInfo.Subtotal;

				// An existing detail list is kept and the placeholder is appended to it, so
				// calling this twice on the same record adds two lines.
				if (gComprobanteInfo.Detalle == null)
				{
					gComprobanteInfo.Detalle = new List<CLS_gComprobanteDetalleInfo>();
				}

				gComprobanteInfo.Detalle.Add(producto);
				gComprobanteObject = gComprobanteInfo;
			}
			catch (Exception ex)
			{
				ProjectData.SetProjectError(ex);
				throw ex;
			}

			return gComprobanteObject;
		}

	}

}
