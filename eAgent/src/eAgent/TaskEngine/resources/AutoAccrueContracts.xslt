<?xml version="1.0" encoding="utf-8"?>
<!-- The mail of the auto accrue contracts task: each contract looked at, those with errors, warnings or messages marked. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform">
  <xsl:output method="html" indent="yes"/>
  <xsl:param name="Style"/>
  <xsl:param name="Style2"/>
  <xsl:param name="TestMode"/>
  <xsl:param name="Title"/>
  <xsl:param name="Title2"/>
  <xsl:template match="/">
    <html>
      <head>
        <xsl:value-of select="$Style" disable-output-escaping="yes"/>
        <style type="text/css"><xsl:value-of select="$Style2" disable-output-escaping="yes"/></style>
      </head>
      <body>
        <xsl:if test="$TestMode != ''"><h2><xsl:value-of select="$TestMode"/></h2></xsl:if>
        <p><xsl:value-of select="$Title"/></p>
        <p><xsl:value-of select="$Title2"/></p>
        <table class="DataTable">
          <tr><th>Contract</th><th>Customer</th><th>Result</th></tr>
          <xsl:for-each select="NewDataSet/Table">
            <tr>
              <xsl:attribute name="class"><xsl:choose><xsl:when test="AccrueErrors != ''">ERRA</xsl:when><xsl:when test="AccrueWarning != '' or AccrueMessages != ''">ERRB</xsl:when><xsl:otherwise>ERRC</xsl:otherwise></xsl:choose></xsl:attribute>
              <td><xsl:value-of select="ContractNumber"/></td>
              <td><xsl:value-of select="CustomerName"/></td>
              <td><xsl:choose>
                <xsl:when test="bIsError = 'True'"><xsl:value-of select="AccrueErrors"/> <xsl:value-of select="AccrueWarning"/> <xsl:value-of select="AccrueMessages"/></xsl:when>
                <xsl:otherwise>Accrued</xsl:otherwise>
              </xsl:choose></td>
            </tr>
          </xsl:for-each>
        </table>
      </body>
    </html>
  </xsl:template>
</xsl:stylesheet>
