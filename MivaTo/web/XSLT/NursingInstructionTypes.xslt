<?xml version="1.0" encoding="utf-8"?>
<!-- NursingInstructions.xml to /Types/Type: each instruction type present, once. -->
<xsl:stylesheet version="1.0" xmlns:xsl="http://www.w3.org/1999/XSL/Transform"
    xmlns:n="http://interfaces.zenleza.com/TalveVia/NursingInstructions.xsd">
  <xsl:template match="/">
    <Types>
      <xsl:for-each select="n:NursingInstructions/n:NursingInstruction[not(@type = preceding-sibling::*/@type)]">
        <Type name="{@type}" />
      </xsl:for-each>
    </Types>
  </xsl:template>
</xsl:stylesheet>
