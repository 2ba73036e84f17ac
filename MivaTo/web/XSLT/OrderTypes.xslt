<?xml version="1.0" encoding="utf-8"?>
<!-- Orders.xml to /Types/Type: each order type present, once. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:o="http://interfaces.zenleza.com/TalveVia/Orders.xsd">
  <xsl:template match="/">
    <Types>
      <xsl:for-each select="o:Orders/*[not(@orderType = preceding-sibling::*/@orderType)]">
        <Type name="{@orderType}" />
      </xsl:for-each>
    </Types>
  </xsl:template>
</xsl:stylesheet>
