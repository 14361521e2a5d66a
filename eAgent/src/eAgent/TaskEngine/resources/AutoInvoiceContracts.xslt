<?xml version="1.0" encoding="utf-8"?>
<!-- The mail of the auto invoice contracts task: each contract looked at, its invoice, where it was sent, and its errors, warnings and messages. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="Style"/>
  <xsl:param name="Style2"/>
  <xsl:param name="Title"/>
  <xsl:param name="Title2"/>
  <xsl:param name="MeterEstimatesDone"/>
  <xsl:template match="/">
    <html>
      <head>
        <xsl:value-of select="$Style" disable-output-escaping="yes"/>
        <style type="text/css"><xsl:value-of select="$Style2" disable-output-escaping="yes"/></style>
      </head>
      <body>
        <p><xsl:value-of select="$Title"/></p>
        <p><xsl:value-of select="$Title2"/></p>
        <xsl:if test="$MeterEstimatesDone != ''"><p><xsl:value-of select="$MeterEstimatesDone"/></p></xsl:if>
        <table class="DataTable">
          <tr><th>Invoice</th><th>Contract</th><th>Customer</th><th>Sent to</th><th>Errors/Warnings</th></tr>
          <xsl:for-each select="NewDataSet/Table">
            <tr>
              <xsl:attribute name="class"><xsl:choose><xsl:when test="BillErrors != ''">ERRA</xsl:when><xsl:when test="bIsError = 'True'">ERRB</xsl:when><xsl:otherwise>ERRC</xsl:otherwise></xsl:choose></xsl:attribute>
              <td><xsl:value-of select="InvoiceNumber"/></td>
              <td><xsl:value-of select="ContractNumber"/></td>
              <td><xsl:value-of select="CustomerName"/></td>
              <td><xsl:value-of select="strContact"/></td>
              <td>
                <xsl:if test="BillErrors != ''"><div><xsl:value-of select="BillErrors"/></div></xsl:if>
                <xsl:if test="BillWarning != ''"><div><xsl:value-of select="BillWarning"/></div></xsl:if>
                <xsl:if test="BillMessages != ''"><div><xsl:value-of select="BillMessages"/></div></xsl:if>
                <xsl:if test="MeterWasEstimated != ''"><div><xsl:value-of select="MeterWasEstimated"/></div></xsl:if>
                <xsl:if test="SendErrors != ''"><div><xsl:value-of select="SendErrors"/></div></xsl:if>
              </td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
